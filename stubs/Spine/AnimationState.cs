// Stand-in for Spine's runtime AnimationState: tracks of named animations and the Event event.
// There is no skeleton data, so an animation has no length: a queued animation starts once the
// one before it has played for the queued delay. Events come from the host through RaiseEvent.
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public string Name { get; private set; }

        public EventData(string name)
        {
            Name = name;
        }
    }

    public class Event
    {
        public EventData Data { get; private set; }

        public Event(EventData data)
        {
            Data = data;
        }
    }

    public class TrackEntry
    {
        public string AnimationName;
        public float Delay;
        public float TrackTime; // seconds since this entry started
    }

    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationState
    {
        public event TrackEntryEventDelegate Event;

        private readonly Dictionary<int, TrackEntry> m_Current = new Dictionary<int, TrackEntry>();
        private readonly Dictionary<int, Queue<TrackEntry>> m_Queued = new Dictionary<int, Queue<TrackEntry>>();

        /// <summary>
        /// Plays the animation on the track now (loop or not is alike, with no length), dropping what was queued there.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { AnimationName = animationName };
            m_Current[trackIndex] = entry;
            QueueOf(trackIndex).Clear();
            return entry;
        }

        /// <summary>
        /// Queues the animation after the track's last one; it starts delay seconds after that one.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { AnimationName = animationName, Delay = delay };
            if (m_Current.ContainsKey(trackIndex)) QueueOf(trackIndex).Enqueue(entry);
            else m_Current[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            m_Current.TryGetValue(trackIndex, out entry);
            return entry;
        }

        public void Update(float delta)
        {
            foreach (var trackIndex in new List<int>(m_Current.Keys))
            {
                var current = m_Current[trackIndex];
                current.TrackTime += delta;
                var queue = QueueOf(trackIndex);
                while (queue.Count > 0 && current.TrackTime >= queue.Peek().Delay)
                {
                    var next = queue.Dequeue();
                    next.TrackTime = current.TrackTime - next.Delay;
                    current = next;
                }
                m_Current[trackIndex] = current;
            }
        }

        /// <summary>
        /// Host hook: fires the named event (a footstep, a swim, a jump) as the animation on track 0
        /// would.
        /// </summary>
        public void RaiseEvent(string eventName)
        {
            if (Event != null) Event(GetCurrent(0), new Spine.Event(new EventData(eventName)));
        }

        private Queue<TrackEntry> QueueOf(int trackIndex)
        {
            Queue<TrackEntry> queue;
            if (!m_Queued.TryGetValue(trackIndex, out queue))
            {
                queue = new Queue<TrackEntry>();
                m_Queued[trackIndex] = queue;
            }
            return queue;
        }
    }
}
