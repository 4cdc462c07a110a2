/*
 * Keeps the best and the latest results for time, upgrades and enemy points in static fields and
 * shows them in TextMeshPro labels. Start loads the bests from PlayerPrefs, where 0 means none
 * recorded, and displays them. SetStatsEndGame reads this run's time from TimerHighscore and its
 * points from ItemsHandler, and writes any result that beats the loaded best to PlayerPrefs.
 * displayScores then shows the run, with a time only after a win.
 */
using UnityEngine;
using TMPro;

public class Highscores : MonoBehaviour
{
    public TextMeshProUGUI textTimeHighscore;
    public TextMeshProUGUI textPowerHighscore;
    public TextMeshProUGUI textEnemiesHighscore;
    
    public TextMeshProUGUI textTimeScore;
    public TextMeshProUGUI textPowerScore;
    public TextMeshProUGUI textEnemiesScore;

    public TimerHighscore timerHighscore;
    
    public static int highscoreUpgrades;
    public static float highscoreTime;
    public static int highscoreEnemies;

    public static int scoreUpgrades;
    public static float scoreTime;
    public static int scoreEnemies;
    // Start is called before the first frame update
    void Start()
    {
        highscoreUpgrades = PlayerPrefs.GetInt("scoreUpgrades", 0);
        highscoreTime = PlayerPrefs.GetFloat("scoreTime", 0);
        highscoreEnemies = PlayerPrefs.GetInt("scoreEnemies", 0);

        displayHighscores();
    }

    public void displayHighscores()
    {
        // A stored time of 0 means no win is recorded yet, so dashes are shown.
        if (highscoreTime == 0)
        {
            textTimeHighscore.SetText("--:--:--");
        }
        else
        {
            var timerText = timerHighscore.displayTime(highscoreTime) + timerHighscore.displayMilliseconds(highscoreTime);
            textTimeHighscore.SetText(timerText);
        }

        textPowerHighscore.SetText(highscoreUpgrades.ToString());
        textEnemiesHighscore.SetText(highscoreEnemies.ToString() + " points");
    }

    public void displayScores()
    {
        if (!FindObjectOfType<Status>().hasWon)
        {
            textTimeScore.SetText("--:--:--");
        }
        else
        {
            textTimeScore.SetText(timerHighscore.displayTime(scoreTime) + timerHighscore.displayMilliseconds(scoreTime));
        }

        textPowerScore.SetText(scoreUpgrades.ToString());
        textEnemiesScore.SetText(scoreEnemies.ToString() + " points");
    }

    public static void SetStatsEndGame()
    {
        // Only PlayerPrefs changes; the static bests keep their loaded values until Start runs
        // again.
        if (scoreUpgrades > highscoreUpgrades)
        {
            PlayerPrefs.SetInt("scoreUpgrades", scoreUpgrades);
        }

        scoreTime = FindObjectOfType<TimerHighscore>().timerTime;

        if (FindObjectOfType<Status>().hasWon)
        {
            // A lower time is better, and a best of 0 means none, so any winning time replaces it.
            if(highscoreTime > scoreTime || highscoreTime == 0)
                PlayerPrefs.SetFloat("scoreTime", scoreTime);
        }

        scoreEnemies = FindObjectOfType<ItemsHandler>().getEnemyPoints();
        if (scoreEnemies > highscoreEnemies)
        {
            PlayerPrefs.SetInt("scoreEnemies", scoreEnemies);
        }
    }
}
