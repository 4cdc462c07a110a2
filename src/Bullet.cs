using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed;
    public int damage;
    public Rigidbody2D rb;

    Animator bullet_Animator;

    [HideInInspector]
    public bool IsDestroyed = false;

    void Start()
    {
        bullet_Animator = gameObject.GetComponent<Animator>();
        // Velocity is set only once, so the shot then slows only through the body's drag.
        rb.velocity = transform.right * speed;
        FindObjectOfType<AudioManager>().Play("BulletFiring");
    }

    void OnTriggerEnter2D(Collider2D hittedObject)
    {
        Enemy enemy = hittedObject.GetComponent<Enemy>();
        if(enemy != null)
        {
            enemy.TakeDamage(damage);
            // Removing only the collider keeps the hit animation playing while stopping any
            // further damage.
            Destroy(gameObject.GetComponent<Collider2D>());
        }
    }

    void Update()
    {
        // A shot that slowed below 1 without a hit counts as falling into the water, and the flag,
        // also set by a hit, makes the splash play only once and never after a hit.
        if (rb.velocity.magnitude < 1 && !IsDestroyed)
        {
            var distance = (GameObject.Find("player").transform.position - transform.position).magnitude;
            FindObjectOfType<AudioManager>().PlayRelativeToDistance("SplashSound", distance, 2);
            bullet_Animator.SetTrigger("Splash");
            Destroy(gameObject.GetComponent<Collider2D>());
            IsDestroyed = true;
        }
        
    }
}
