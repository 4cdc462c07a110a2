using UnityEngine;
using UnityEngine.Audio;

public class SettingsMenu : MonoBehaviour
{
    public AudioMixer audioMixer;

    // Handler of the volume slider; VolumeSlider reads the exposed "Volume" back.
    public void SetVolume(float volume)
    {
        audioMixer.SetFloat("Volume", volume);
    }
}
