using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sounds by clip name, loaded from Resources. Play keeps one source a clip name, so Stop and
/// IsPlaying find it, and leaves a loop that is already playing as it is; MultPlay plays
/// overlapping one-shots.
/// </summary>
public class MgrAudio : MonoBehaviour
{
    private Dictionary<string, AudioSource> m_Sources = new Dictionary<string, AudioSource>();
    private AudioSource m_MultSource;

    public AudioSource Play(string name, bool loop = false, float volume = 1f, float pitch = 1f)
    {
        AudioSource source;
        if (!m_Sources.TryGetValue(name, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(name);
            m_Sources.Add(name, source);
        }
        // A loop that is already playing goes on; asking for it again does not start it over.
        if (loop && source.loop && source.isPlaying)
        {
            return source;
        }
        source.loop = loop;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        return source;
    }

    public void MultPlay(string name, float volume = 1f, float pitch = 1f)
    {
        if (m_MultSource == null)
        {
            m_MultSource = gameObject.AddComponent<AudioSource>();
        }
        m_MultSource.pitch = pitch;
        m_MultSource.PlayOneShot(Resources.Load<AudioClip>(name), volume);
    }

    public void RandomPlay(string[] names, bool loop = false)
    {
        Play(names[Random.Range(0, names.Length)], loop);
    }

    public void Stop(string name)
    {
        AudioSource source;
        if (m_Sources.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }

    public bool IsPlaying(string name)
    {
        AudioSource source;
        return m_Sources.TryGetValue(name, out source) && source.isPlaying;
    }
}
