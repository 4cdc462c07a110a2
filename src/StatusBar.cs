/*
 * Drives the status bar UI: it shows or hides the cure circle and its collection countdown,
 * reveals the cure icon once the cure is collected, and counts speed and attack power-ups in their
 * text fields. Timer reads the cureIsCollected flag set here.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StatusBar : MonoBehaviour
{
    public HealthBar healthBar;
    public GameObject timer;
    public Image cureItem;
    public GameObject collectCureCountdown;
    public GameObject cureCircle;
    public TextMeshProUGUI displaySpeed;
    public TextMeshProUGUI displayAttack;
    /// <summary>
    /// Timer.OnEnable checks this before restarting its countdown.
    /// </summary>
    public bool cureIsCollected = false;
    private int speedPlus = 0;
    private int attackPlus = 0;

    void Start()
    {
        cureCircle.SetActive(false);
    }

    //If player touch cure circle
    public void CollectCure(bool collecting) 
    {
        if (collecting)
        {
            collectCureCountdown.SetActive(true);
            cureCircle.SetActive(true);
            return;
        } 
        collectCureCountdown.SetActive(false);
        // Resets the countdown so the next collection attempt starts again from 5.
        collectCureCountdown.GetComponent<CountdownController>().countdownTime = 5;
        cureCircle.SetActive(false);

    }

    public void showCureItem()
    {
        cureIsCollected = true;
        Color c = cureItem.color;
        // Full alpha makes the cure icon opaque.
        c.a = 1f;
        cureItem.color = c;
        cureCircle.SetActive(false);
    }

    public void DisplayPowerUp(string type)
    {
        switch (type)
        {
            case "speed":
                // Counts only grow here; any other type string just logs a warning.
                speedPlus++;
                displaySpeed.SetText(speedPlus.ToString());
                break;
            case "attack":
                attackPlus++;
                displayAttack.SetText(attackPlus.ToString());
                break;

            default:
                Debug.LogWarning("Poweruptype can't be shown in statusBar");
                break;
        }
    }
}
