// Stand-in for Unity's built-in components: 2D physics bodies and colliders (no solver: bodies
// keep their values and move by their velocity; the host delivers contacts), renderers (nothing is
// drawn), particles, animator, audio (a played or stopped sound is printed) and the camera (a
// perspective projection).
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public Vector2 centerOfMass;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1;
        public bool freezeRotation;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) velocity += force / mass * Time.fixedDeltaTime;
        }

        public void AddRelativeForce(Vector2 force)
        {
            AddForce(transform.rotation * (Vector3)force);
        }

        public void AddTorque(float torque)
        {
            if (bodyType == RigidbodyType2D.Dynamic) angularVelocity += torque / mass * Time.fixedDeltaTime;
        }

        public void MovePosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        /// <summary>
        /// One fixed step: a simulated body that is not static moves by its velocity and slows by
        /// its drag.
        /// </summary>
        internal void Simulate(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
            transform.position += (Vector3)(velocity * dt);
            if (!freezeRotation && angularVelocity != 0) transform.Rotate(0, 0, angularVelocity * dt, Space.World);
            velocity = velocity * (1f / (1f + drag * dt));
            angularVelocity *= 1f / (1f + angularDrag * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D { }

    public class HingeJoint2D : Behaviour { }

    /// <summary>
    /// What the host hands to OnCollisionEnter2D: the other collider and its object.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        /// <summary>
        /// Set by the host together with OnBecameVisible / OnBecameInvisible.
        /// </summary>
        public bool isVisible;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5;
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem m_System;

            public float rateOverTime
            {
                get { return m_System.m_Rate; }
                set { m_System.m_Rate = value; }
            }
        }

        float m_Rate = 10;

        public bool isPlaying { get; private set; }
        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        readonly System.Collections.Generic.Dictionary<string, bool> m_Bools = new System.Collections.Generic.Dictionary<string, bool>();

        public float speed = 1;
        /// <summary>
        /// The state last asked for with Play.
        /// </summary>
        public string state { get; private set; }

        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(name, out v) && v; }
        public void Play(string stateName) { state = stateName; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Blank clips have no length.
        /// </summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;

        bool m_Playing;
        double m_End;

        /// <summary>
        /// A looping source plays until stopped, any other until its clip has run out.
        /// </summary>
        public bool isPlaying { get { return m_Playing && (loop || Engine.s_RealTime <= m_End); } }

        public void Play()
        {
            m_Playing = true;
            m_End = Engine.s_RealTime + clip.length;
            Engine.Print((loop ? "[sound] loop " : "[sound] play ") + clip.name);
        }

        public void Stop()
        {
            if (isPlaying) Engine.Print("[sound] stop " + clip.name);
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
        {
            Engine.Print("[sound] play " + oneShot.name);
        }
    }

    /// <summary>
    /// A perspective camera looking along +z; screen (0, 0) is the bottom-left corner.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        float HalfHeight(float distance) { return distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float halfH = HalfHeight(position.z);
            return new Vector3(
                eye.x + (position.x / Screen.width * 2 - 1) * halfH * aspect,
                eye.y + (position.y / Screen.height * 2 - 1) * halfH,
                eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float distance = position.z - eye.z;
            float halfH = HalfHeight(distance);
            return new Vector3(
                ((position.x - eye.x) / (halfH * aspect) + 1) / 2 * Screen.width,
                ((position.y - eye.y) / halfH + 1) / 2 * Screen.height,
                distance);
        }
    }
}
