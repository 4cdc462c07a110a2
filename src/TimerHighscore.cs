/*
 * Counts time upward once Status.timeStarted is set, showing minutes, seconds and hundredths, and
 * ends the game once it passes an hour.
 */
using UnityEngine;
using TMPro;
using System;

public class TimerHighscore : Timer
{
    public TextMeshProUGUI millisecondsUI;
    void Start()
    {
        timerTime = 0f;
    }

    void Update()
    {
        if (FindObjectOfType<Status>().timeStarted)
        {
            counting = true;
            timerTime += Time.deltaTime;
            timerUI.SetText(displayTime(timerTime));
            millisecondsUI.SetText(displayMilliseconds(timerTime));

            if (timerTime > 3600f)
            {
                FindObjectOfType<Player>().GameIsLost();
            }
        }
    }

    public string displayMilliseconds(float timerTime)
    {
        // Keeps the fraction of a second as hundredths: 12.25 gives 25, shown as ":25"; 0.0625
        // gives 6, padded to ":06".
        int milliSec = (int)((timerTime - Math.Floor(timerTime)) * 100);
        string milliSecString;
        if (milliSec < 10)
        {
            milliSecString = ":0" + milliSec;
        }
        else
        {
            milliSecString = ":" + milliSec;
        }

        return milliSecString;
    }
}
