/*
 * Waits until the player comes within 3 units, then switches once to following: it sets
 * Player.FoundFriend, opens the dialogue, swaps image1 for image2 and marks the story as shown in
 * Status. After that, on each unpaused physics step, it turns its down axis toward the player and
 * pushes along it while farther than 3.5 units away.
 */
using UnityEngine;

public class Friend : MonoBehaviour
{
    public Rigidbody2D rb;
    public float speed;
    public Animator dialogueAnimator;
    public GameObject image1;
    public GameObject image2;

    private bool alive = false;
    GameObject player;
    float distancetoPlayer;
    void Start()
    {
        player = GameObject.Find("player");
    }

    private void FixedUpdate()
    {
        distancetoPlayer = (player.transform.position - transform.position).magnitude;

        if (Time.timeScale != 0 && alive)
        {
            if (distancetoPlayer > 3.5f)
            {
                RotateTowardsTarget(90);
                MoveFriend();
            }
        }
        // This check runs even while paused, so the meeting can happen when timeScale is 0.
        if (distancetoPlayer < 3f && !alive)
        {
            alive = true;
            player.GetComponent<Player>().FoundFriend = true;
            dialogueAnimator.SetBool("isOpen", true);
            image1.SetActive(false);
            image2.SetActive(true);
            FindObjectOfType<Status>().storyIsShown = true;
        }
    }

    void RotateTowardsTarget(float offset)
    {
        // The turn fraction per step is speed times the step, half the rate Enemy uses for the
        // same speed.
        float rotSpeed = speed;
        Vector3 vectorToTarget = (player.transform.position - transform.position);
        vectorToTarget.Normalize();
        Quaternion toRotation = Quaternion.AngleAxis((Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg) + offset, Vector3.forward);

        transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, rotSpeed * Time.deltaTime);
    }

    void MoveFriend()
    {
        rb.AddRelativeForce(Vector2.down * speed);
    }
}
