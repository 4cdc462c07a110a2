using UnityEngine;

/// <summary>
/// The game's flags, one object in the scene.
/// </summary>
public class Status : MonoBehaviour
{
    public bool cureIsCollected = false;
    public bool hasWon = false;
    public bool timeStarted = false;
    public bool storyIsShown = false;
}
