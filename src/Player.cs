using UnityEngine;

public class Player : MonoBehaviour
{
    public Rigidbody2D rb;
    public float speed;
    public float rotationSpeed;
    public int health = 100;
    public int damage;
    public float speedPowerUp;
    public int attackPowerUp;
    public GameObject bulletPrefab;
    public Transform[] firePoints;
    public StatusBar statusBar;
    public Highscores highscores;
    public GameObject endScreen;
    public bool FoundFriend = false;

    int startHealth;

    void Start()
    {
        startHealth = health;
        // The run clock of TimerHighscore counts from here.
        FindObjectOfType<Status>().timeStarted = true;
        statusBar.healthBar.SetHealth(health);
    }

    private void FixedUpdate()
    {
        // Local down is the bow, as for Enemy and Friend; the right key turns clockwise.
        rb.AddRelativeForce(Vector2.down * speed * Input.GetAxis("Vertical"));
        transform.Rotate(0, 0, -rotationSpeed * Input.GetAxis("Horizontal") * Time.deltaTime, Space.Self);
    }

    void Update()
    {
        if (Time.timeScale != 0 && Input.GetButtonDown("Fire"))
        {
            // One shot from each side; later shots carry the raised damage.
            foreach (Transform firePoint in firePoints)
            {
                Instantiate(bulletPrefab, firePoint.position, firePoint.rotation).GetComponent<Bullet>().damage = damage;
            }
        }
    }

    public void TakeDamage(int damage)
    {
        health -= damage;
        statusBar.healthBar.SetHealth(health);
        if (health <= 0)
        {
            GameIsLost();
        }
    }

    void OnTriggerEnter2D(Collider2D hittedObject)
    {
        // The tags are those of the items that ItemsHandler drops.
        switch (hittedObject.tag)
        {
            case "health":
                health = startHealth;
                statusBar.healthBar.SetHealth(health);
                break;
            case "speed":
                speed += speedPowerUp;
                statusBar.DisplayPowerUp(hittedObject.tag);
                break;
            case "attack":
                damage += attackPowerUp;
                statusBar.DisplayPowerUp(hittedObject.tag);
                break;
            default:
                if (hittedObject.name == "island_home" && GetCure())
                {
                    EndGame(true);
                }
                return;
        }
        Highscores.scoreUpgrades++;
        Destroy(hittedObject.gameObject);
    }

    public void PlayerCollectCure(bool collecting)
    {
        statusBar.CollectCure(collecting);
    }

    public void PlayerFoundCure()
    {
        statusBar.showCureItem();
        FindObjectOfType<Status>().cureIsCollected = true;
        // Timer.OnEnable starts the countdown home.
        statusBar.timer.SetActive(true);
    }

    public static bool GetCure()
    {
        return FindObjectOfType<Status>().cureIsCollected;
    }

    public void GameIsLost()
    {
        EndGame(false);
    }

    void EndGame(bool won)
    {
        // Timer calls GameIsLost on every frame once its time is out, so a game ends only once.
        if (endScreen.activeSelf)
        {
            return;
        }
        Status status = FindObjectOfType<Status>();
        status.hasWon = won;
        status.timeStarted = false;
        Highscores.SetStatsEndGame();
        endScreen.SetActive(true);
        highscores.displayScores();
        Time.timeScale = 0;
    }
}
