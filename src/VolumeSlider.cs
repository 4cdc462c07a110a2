/*
 * Highlights the volume slider and settings image while selected, restores their starting colors
 * when deselected, and syncs the slider to the mixer's exposed "Volume" parameter.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VolumeSlider : MonoBehaviour
{
    public Image fill;
    public Image settingsMenuImage;
    public Slider volumeSlider;

    private Color startColorFill;
    private Color startColorSetting;

    void Start()
    {
        startColorFill = new Color();
        startColorSetting = new Color();
        // showDeselectedColor restores these captured colors, so it relies on Start having run
        // first.
        startColorFill = fill.color;
        startColorSetting = settingsMenuImage.color;
    }

    public void showSelectedColor ()
    {
        settingsMenuImage.color = new Color32(0, 0, 0, 160);
        fill.color = new Color32(0, 0, 255, 100);
    }

    public void showDeselectedColor()
    {
        settingsMenuImage.color = startColorSetting;
        fill.color = startColorFill;
    }

    public void setValueToCurrentVolume ()
    {
        float vol;
        FindObjectOfType<SettingsMenu>().audioMixer.GetFloat("Volume", out vol);
        volumeSlider.value = vol;
    }
}
