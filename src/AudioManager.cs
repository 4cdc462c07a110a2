/*
 * Holds a named set of Sound entries and gives each its own AudioSource, routed through one mixer
 * group, in Awake. Callers look up a sound by name to play it, stop it or raise its pitch, and an
 * unknown name only logs a warning. Playback volume is the Sound's base volume, varied at random
 * by up to half its variance either way, and it can be scaled down by distance.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioMixerGroup mixerGroup;

    public Sound[] sounds;

    void Awake ()
    {
        foreach(Sound s in sounds)
        {
            // Sources are created in Awake; until it has run, each Sound's source is null and any
            // lookup that plays it fails.
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;

            s.source.loop = s.loop;
            s.source.outputAudioMixerGroup = mixerGroup;
        }
    }
    
    public void IncreasePitch (string sound)
    {
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        // Adds a whole unit on each call, so a pitch of 1 becomes 2, one octave higher; nothing
        // here resets it.
        s.source.pitch++;
    }

    public void PlayRelativeToDistance (string sound, float distance, int minDistance)
    {
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        // Beyond minDistance, volume is divided by distance over minDistance: with minDistance 2
        // at distance 6, a base volume of 0.9 with no variance plays at 0.3.
        if (distance > minDistance)
        {
            s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2f, s.volumeVariance / 2f)) / (distance/minDistance);
        }
        else
        {
            s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2f, s.volumeVariance / 2f));
        }
        s.source.Play();
    }

    public void Play (string sound)
    {
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2f, s.volumeVariance / 2f));
        s.source.Play();
    }

    public void Stop (string sound)
    {
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!"); 
            return;
        }
        s.source.Stop();
    }
}
