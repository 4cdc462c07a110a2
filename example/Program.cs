using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene as a scene file would, with plain placeholders for art, then runs it
/// from typed lines "frames [up] [down] [left] [right] [fire]" and prints what the screen shows.
/// </summary>
public static class Program
{
    public const float Step = 1f / 50f;

    public static void Main()
    {
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Play(int.Parse(words[0]), words.Skip(1).ToArray());
                Console.WriteLine(Screen());
            }
        }
    }

    /// <summary>
    /// Runs the frames holding the keys; fire is pressed on the first.
    /// </summary>
    public static void Play(int frames, params string[] keys)
    {
        Input.axes["Vertical"] = (keys.Contains("up") ? 1 : 0) - (keys.Contains("down") ? 1 : 0);
        Input.axes["Horizontal"] = (keys.Contains("right") ? 1 : 0) - (keys.Contains("left") ? 1 : 0);
        for (int i = 0; i < frames; i++)
        {
            if (i == 0 && keys.Contains("fire"))
            {
                Input.buttonsDown.Add("Fire");
            }
            Engine.Frame(Step);
            Input.buttonsDown.Clear();
        }
    }

    public static string Screen()
    {
        var player = GameObject.Find("player").GetComponent<Player>();
        var p = player.transform.position;
        var texts = Engine.objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<TextMeshProUGUI>()).Where(t => t != null);
        return FormattableString.Invariant($"t {Time.time:0.00} | player ({p.x:0.0}, {p.y:0.0}) health {player.health} | ")
            + string.Join(" | ", texts.Select(t => t.name + " " + t.text))
            + " | enemies " + Engine.objects.Count(go => go.tag == "enemy");
    }

    public static void Build()
    {
        Engine.Clear();
        var status = Make("status").AddComponent<Status>();

        var audio = Make("audioManager").AddComponent<AudioManager>();
        audio.mixerGroup = new AudioMixerGroup();
        audio.sounds = new[] { "BulletFiring", "CannonHittingSound", "SplashSound", "ShipExplosionSound", "MenuSound" }
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 0.8f, volumeVariance = 0.2f, loop = n == "MenuSound" }).ToArray();

        // The HUD.
        var hud = Make("hud");
        var statusBar = hud.AddComponent<StatusBar>();
        statusBar.healthBar = Make("healthBar", parent: hud).AddComponent<HealthBar>();
        statusBar.healthBar.slider = statusBar.healthBar.gameObject.AddComponent<Slider>();
        var returnText = Text("return", hud);
        var timer = returnText.gameObject.AddComponent<Timer>();
        timer.timerUI = returnText;
        timer.timer = returnText.gameObject.AddComponent<Image>();
        timer.timer.enabled = false;
        typeof(Timer).GetField("startTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(timer, 60f);
        statusBar.timer = returnText.gameObject;
        statusBar.cureItem = Make("cureItem", parent: hud).AddComponent<Image>();
        statusBar.cureItem.color = new Color(1f, 1f, 1f, 0f);
        statusBar.cureCircle = Make("cureCircle", parent: hud);
        var countdownText = Text("countdown", statusBar.cureCircle);
        countdownText.gameObject.AddComponent<CountdownController>().countdownDisplay = countdownText;
        statusBar.collectCureCountdown = countdownText.gameObject;
        statusBar.displaySpeed = Text("speed", hud, "0");
        statusBar.displayAttack = Text("attack", hud, "0");
        var clockText = Text("clock", hud);
        var clock = clockText.gameObject.AddComponent<TimerHighscore>();
        clock.timerUI = clockText;
        clock.millisecondsUI = Text("hundredths", hud);

        // The end screen shows the texts of Highscores, which reads the saved bests as the game starts.
        var endScreen = Make("endScreen");
        var highscores = Make("highscores").AddComponent<Highscores>();
        highscores.textTimeHighscore = Text("best time", endScreen);
        highscores.textPowerHighscore = Text("best upgrades", endScreen);
        highscores.textEnemiesHighscore = Text("best enemies", endScreen);
        highscores.textTimeScore = Text("time", endScreen);
        highscores.textPowerScore = Text("upgrades", endScreen);
        highscores.textEnemiesScore = Text("enemies", endScreen);
        highscores.timerHighscore = clock;

        var settings = Make("settings");
        settings.AddComponent<SettingsMenu>().audioMixer = new AudioMixer("Volume");
        var volumeSlider = settings.AddComponent<VolumeSlider>();
        volumeSlider.fill = Make("fill", parent: settings).AddComponent<Image>();
        volumeSlider.settingsMenuImage = settings.AddComponent<Image>();
        volumeSlider.volumeSlider = Make("volume", parent: settings).AddComponent<Slider>();

        // The player, its bow along local down, with a fire point on each side.
        var bullet = Shot<Bullet>("bullet", 10f, 20);
        var ship = Make("player", 0f, 0f, radius: 0.5f);
        ship.tag = "Player";
        var player = ship.AddComponent<Player>();
        player.rb = Body(ship);
        player.speed = 3f;
        player.rotationSpeed = 90f;
        player.damage = 20;
        player.speedPowerUp = 1f;
        player.attackPowerUp = 10;
        player.bulletPrefab = bullet;
        player.firePoints = new[] { Make("firePointRight", 0.6f, 0f, ship).transform, Make("firePointLeft", -0.6f, 0f, ship).transform };
        player.firePoints[1].localEulerAngles = new Vector3(0f, 0f, 180f);
        player.statusBar = statusBar;
        player.highscores = highscores;
        player.endScreen = endScreen;
        var camera = Make("camera", 0f, 0f, ship);
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var shot = Shot<BulletEnemy>("bulletEnemy", 8f, 10);
        Enemy("small", 8f, 0f, shot);
        Enemy("normal", -25f, -20f, shot);
        Enemy("big", 25f, -20f, shot);
        var faction = Enemy("faction", -9f, 5f, shot);
        faction.enabled = false;
        faction.GetComponent<Animator>().enabled = false;
        var factionShips = faction.gameObject.AddComponent<FactionShips>();
        factionShips.rb = faction.rb;
        factionShips.speed = 1f;
        factionShips.steeringSpeed = 25f;

        var items = Make("itemsHandler").AddComponent<ItemsHandler>();
        items.itemHealth = Item("health");
        items.itemSpeed = Item("speed");
        items.itemAttack = Item("attack");

        var cure = Trigger("cure", 0f, -14f, 1.5f).AddComponent<Cure>();
        cure.statusBar = statusBar;
        Trigger("island_home", 0f, 8f, 1.5f);
        Trigger("vortex", 12f, -14f, 3f).AddComponent<Vortex>();
        Make("algae", -12f, -8f, radius: 2f).AddComponent<Algae>();
        var island = Make("island", 6f, -8f, radius: 1.5f);
        island.tag = "environment";
        island.AddComponent<Island>();

        var friendShip = Make("friend", -4f, -14f, radius: 0.5f);
        var friend = friendShip.AddComponent<Friend>();
        friend.rb = Body(friendShip);
        friend.speed = 2f;
        friend.dialogueAnimator = Make("dialogue", parent: hud).AddComponent<Animator>();
        friend.image1 = Make("image1", parent: hud);
        friend.image2 = Make("image2", parent: hud);
        friend.image2.SetActive(false);

        var direction = Make("directionPointer").AddComponent<DirectionPointer>();
        direction.pointer = Make("pointer");
        direction.compas = Make("compass");
        direction.pointer.SetActive(false);
        direction.compas.SetActive(false);

        returnText.gameObject.SetActive(false);
        countdownText.gameObject.SetActive(false);
        endScreen.SetActive(false);
        Engine.Load();
    }

    static GameObject Make(string name, float x = 0f, float y = 0f, GameObject parent = null, float radius = 0f)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y);
        if (radius > 0f)
        {
            go.AddComponent<Collider2D>().radius = radius;
        }
        return go;
    }

    static GameObject Trigger(string name, float x, float y, float radius)
    {
        var go = Make(name, x, y, radius: radius);
        go.GetComponent<Collider2D>().isTrigger = true;
        return go;
    }

    static Rigidbody2D Body(GameObject go)
    {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.drag = 1f;
        return rb;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        var label = Make(name, parent: parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    // A prefab is kept out of the live scene.
    static GameObject Prefab(GameObject go)
    {
        Engine.objects.Remove(go);
        return go;
    }

    static GameObject Item(string tag)
    {
        var item = Prefab(Trigger(tag, 0f, 0f, 0.4f));
        item.tag = tag;
        return item;
    }

    static GameObject Shot<T>(string name, float speed, int damage) where T : MonoBehaviour, new()
    {
        var shot = Prefab(Trigger(name, 0f, 0f, 0.1f));
        var rb = Body(shot);
        var script = shot.AddComponent<T>();
        typeof(T).GetField("speed").SetValue(script, speed);
        typeof(T).GetField("damage").SetValue(script, damage);
        typeof(T).GetField("rb").SetValue(script, rb);
        shot.AddComponent<Animation_BulletExplosion>();
        var animator = shot.AddComponent<Animator>();
        animator.AddState("Hit", 0.5f, new AnimationAutoDestroy());
        animator.AddState("Splash", 0.5f, new AnimationAutoDestroy());
        return shot;
    }

    // Small ships fire from the bow, the others from the middle to either side.
    static Enemy Enemy(string name, float x, float y, GameObject shot)
    {
        var ship = Make(name, x, y, radius: 0.6f);
        ship.tag = "enemy";
        var enemy = ship.AddComponent<Enemy>();
        enemy.type = name == "faction" ? "normal" : name;
        enemy.speed = 2f;
        enemy.rb = Body(ship);
        enemy.bulletPrefab = shot;
        enemy.firePoint = Make("firePoint", 0f, enemy.type == "small" ? -0.7f : 0f, ship).transform;
        enemy.firePoint.localEulerAngles = new Vector3(0f, 0f, enemy.type == "small" ? -90f : 0f);
        ship.AddComponent<Animation_ShipDestroyed>();
        var animator = ship.AddComponent<Animator>();
        animator.AddState("Destroyed1", 1f);
        animator.AddState("Destroyed2", 1f);
        animator.AddState("Destroyed3", 1f, new AnimationAutoDestroy());
        return enemy;
    }
}
