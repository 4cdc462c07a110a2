/*
 * Counts down from startTime once enabled after the cure is collected. It lowers timerTime in
 * steps of at least a second, raises the menu sound's pitch at set thresholds and calls
 * Player.GameIsLost at zero.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Image timer;
    public TextMeshProUGUI timerUI;
    [SerializeField] private float startTime;
    public float timerTime = 0f;
    public bool counting = false;
    private float sumDeltaTime = 0f;
    private int counter = 0;

    void Start()
    {
        timerTime = startTime;
    }

    public void OnEnable()
    {
        if (FindObjectOfType<StatusBar>().cureIsCollected && counting == false)
        {
            timerTime = startTime;
            sumDeltaTime = 0f;
            timerUI.SetText(displayTime(timerTime));
            timer.enabled = true;
            counting = true;
        }
    }


    void Update()
    {
        // Frame times are pooled so timerTime and the text change only after a full second has
        // built up, subtracting the whole pool.
        sumDeltaTime = sumDeltaTime + Time.deltaTime;

        if (timerTime >= 0 && counting && sumDeltaTime >= 1f)
        {
            timerTime -= sumDeltaTime;
            timerUI.SetText(displayTime(timerTime));
            sumDeltaTime = 0f;


            // && binds tighter than ||, so counter selects one threshold at a time: 35, then 20,
            // 10 and 5 seconds, each raising pitch once.
            if (counter == 0 && timerTime < 35 || counter == 1 && timerTime < 20 || counter == 2 && timerTime < 10 || counter == 3 && timerTime < 5)
            {
                FindObjectOfType<AudioManager>().IncreasePitch("MenuSound");
                counter++;
            }

        } else if (timerTime <= 0f) {
            FindObjectOfType<Player>().GameIsLost();
        }
    }

    public string displayTime(float time) {
        string timeString = "00:00";
        if (time > 0) {
            // Example: 75.4 gives secInt 15 and minutes 1, so "1:15"; 65 gives "1:05"; minutes are
            // not padded.
            int secInt = (int) Mathf.Floor(time % 60); 

            if (secInt < 10) {
                timeString = Mathf.Floor(time/60).ToString() + ":0" + secInt;
            } else {
                timeString = Mathf.Floor(time/60).ToString() + ":" + secInt;
            }
        }

        return timeString;
    }
}
