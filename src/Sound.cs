/*
 * Inspector entry for one named sound; AudioManager creates its hidden source in Awake and applies
 * its volume, variance and loop settings to it.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    [Range(0f, 1f)] public float volume;
    [Range(0f, 1f)] public float volumeVariance;
    public bool loop;
    public AudioMixerGroup mixerGroup;

    [HideInInspector]
    public AudioSource source;
}
