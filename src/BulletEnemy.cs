/*
 * Moves an enemy cannon shot along its right axis at a fixed speed, damages a Player it enters,
 * and plays a distance-scaled splash once it has nearly stopped without being marked destroyed.
 */
using UnityEngine;

public class BulletEnemy : MonoBehaviour
{
    public float speed;
    public int damage;
    public Rigidbody2D rb;

    Animator bullet_Animator;

    [HideInInspector]
    public bool isDestroyed = false;

    void Start()
    {
        bullet_Animator = gameObject.GetComponent<Animator>();
        rb.velocity = transform.right * speed;
    }

    void OnTriggerEnter2D(Collider2D hittedObject)
    {
        Player player = hittedObject.GetComponent<Player>();
        if(player != null)
        {
            player.TakeDamage(damage);
            // Removing the collider stops the same shot from hitting again, while the object stays
            // for its animation.
            Destroy(gameObject.GetComponent<Collider2D>());
        }
    }

    void Update()
    {
        // isDestroyed keeps the splash from repeating every frame; Animation_BulletExplosion sets
        // it on a hit, so no splash follows.
        if(rb.velocity.magnitude < 1 && !isDestroyed)
        {
            var distance = (GameObject.Find("player").transform.position - transform.position).magnitude;
            FindObjectOfType<AudioManager>().PlayRelativeToDistance("SplashSound", distance, 2);
            bullet_Animator.SetTrigger("Splash");
            Destroy(gameObject.GetComponent<Collider2D>());
            isDestroyed = true;
        }
    }
}
