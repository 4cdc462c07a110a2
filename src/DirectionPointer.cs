/*
 * Shows a swinging compass needle on the player for a set time, pointing from the camera toward
 * the cure while it is uncollected and toward the home island afterward. ShowDirection activates
 * the pointer and the compass, fixes the target and restarts the timer. Update keeps both on the
 * player, rotates the needle and hides them when the time runs out.
 */
using UnityEngine;

public class DirectionPointer : MonoBehaviour
{
    public GameObject pointer;
    public GameObject compas;
    private Vector3 targetPosition;

    /// <summary>
    /// In seconds, converted from the milliseconds passed to ShowDirection; the default 3000 gives
    /// 3.
    /// </summary>
    private float timeToShow;
    private float timeShown;

    private float currentSwingAngle;
    private float swingAngle = 15f;
    private float swingSpeed = 1f;
    private bool swingPositive = true;
    public void ShowDirection(int milliseconds = 3000)
    {
        pointer.SetActive(true);
        compas.SetActive(true);
       
        var player = GameObject.Find("player");
        pointer.transform.position = player.transform.position;
        compas.transform.position = player.transform.position;

        timeToShow = milliseconds / 1000f;
        timeShown = 0;

        if (!FindObjectOfType<Status>().cureIsCollected)
        {
            // The target is read once here, so it does not follow the cure or the island if they
            // move during the display.
            targetPosition = FindObjectOfType<Cure>().GetPosition();
        }
        else
        {
            targetPosition = GameObject.Find("island_home").transform.position;
        }
        
        currentSwingAngle = swingAngle / 2;
    }
    void Update()
    {
        timeShown += Time.deltaTime;
        if (timeShown >= timeToShow && pointer.activeSelf)
        {
            pointer.SetActive(false);
            compas.SetActive(false);
            return;
        }
        
        if (pointer.activeSelf)
        {
            var player = GameObject.Find("player");
            pointer.transform.position = player.transform.position;
            compas.transform.position = player.transform.position;

            var from = Camera.main.transform.position;
            // Zeroing z leaves only x and y to set the direction.
            from.z = 0;
            var direction = (targetPosition - from).normalized;

            float angle = (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg) % 360;

            // The swing offset changes by swingSpeed degrees per frame, so its pace depends on
            // frame rate: from 7.5 it rises by 1 until it passes 15, then falls until it drops
            // below -15.
            if (swingPositive)
            {
                angle += currentSwingAngle;
                currentSwingAngle += swingSpeed;
                if(currentSwingAngle > swingAngle)
                {
                    swingPositive = false;
                }
            }
            else
            {
                angle += currentSwingAngle;
                currentSwingAngle -= swingSpeed;
                if (currentSwingAngle < -swingAngle)
                {
                    swingPositive = true;
                }
            }
            Vector3 newRotation = new Vector3(0.0f, 0.0f, angle);
            pointer.transform.localEulerAngles = newRotation;
        }
    }
}
