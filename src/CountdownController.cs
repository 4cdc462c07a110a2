using UnityEngine;
using TMPro;

/// <summary>
/// Shows the cure countdown while its object is active, one down each second until 0.
/// </summary>
public class CountdownController : MonoBehaviour
{
    public int countdownTime = 5;
    public TextMeshProUGUI countdownDisplay;
    private float sumDeltaTime = 0f;

    void Update()
    {
        sumDeltaTime = sumDeltaTime + Time.deltaTime;
        if (countdownTime > 0 && sumDeltaTime >= 1f)
        {
            countdownTime--;
            sumDeltaTime = 0f;
        }
        countdownDisplay.SetText(countdownTime.ToString());
    }
}
