using UnityEngine;

public class Animation_BulletExplosion : MonoBehaviour
{
    Animator b_Animator;
    Rigidbody2D b_rb;

    // Start is called before the first frame update
    void Start()
    {
        b_Animator = gameObject.GetComponent<Animator>();
        b_rb = gameObject.GetComponent<Rigidbody2D>();
    }

    private void OnTriggerEnter2D(Collider2D hittedObject)
    {
        // A single script serves both bullet kinds, and the sibling component decides which
        // targets count as a hit.
        if(gameObject.GetComponent<Bullet>() != null)
        {
            if (hittedObject.tag.Equals("enemy") || hittedObject.tag.Equals("environment"))
            {
                // The volume is scaled by the distance to the player, so this assumes an object
                // named "player" exists.
                var distance = (GameObject.Find("player").transform.position - gameObject.transform.position).magnitude;
                FindObjectOfType<AudioManager>().PlayRelativeToDistance("CannonHittingSound", distance, 2);
                PlayAnimation();
                gameObject.GetComponent<Bullet>().IsDestroyed = true;
            }
        }
        if(gameObject.GetComponent<BulletEnemy>() != null)
        {
            if (hittedObject.name.Equals("player") || hittedObject.tag.Equals("environment"))
            {
                // Enemy shots that hit the player are always near the player, so they play at full
                // volume.
                FindObjectOfType<AudioManager>().Play("CannonHittingSound");
                PlayAnimation();
                gameObject.GetComponent<BulletEnemy>().isDestroyed = true;
            }
        }
    }

    void PlayAnimation()
    {
        b_Animator.SetTrigger("Hit");
        // Stopping the body lets the hit animation play where the impact happened; the callers mark
        // the shot as done, so it does not splash as well.
        b_rb.velocity = new Vector3(0f, 0f, 0f);
    }
}
