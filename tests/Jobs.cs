/*
 * Plays the game's jobs end to end. Each test starts from the scene that the Scene base builds,
 * places objects with Put and advances the game with Program.Play, which takes a count and an
 * optional held key such as "up" or "fire". It then checks positions, animator states, HUD texts
 * and saved records. Sounds and log messages are read from what Heard caught, which is the "sound
 * <name> volume …" lines and the log text that the stubs write to the console. Objects are found
 * by name, so a spawned copy is told apart by its "(Clone)" suffix.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, played through the scene that the start builds.
/// </summary>
public class Jobs : Scene
{
    /// <summary>
    /// The ship's forward is its local (0, -1), so with no rotation the bow points toward negative
    /// y, which is why "up" at the start must lower the y position.
    /// </summary>
    static Vector3 Bow() => player.transform.rotation * new Vector3(0f, -1f);
    /// <summary>
    /// Counts objects tagged with the three power-up kinds, whether they were dropped by a sunk
    /// enemy or spawned by a test.
    /// </summary>
    static int Items() => Engine.objects.Count(go => new[] { "health", "speed", "attack" }.Contains(go.tag));

    [Fact]
    public void Sail_UpMovesAlongTheBowAndLeftOrRightTurnIt()
    {
        Program.Play(50, "up");
        Assert.True(player.transform.position.y < -0.5f);
        Assert.Equal(0f, player.transform.position.x, 3);
        // Fifty steps of "right" swing the bow from (0, -1) to (-1, 0), a quarter turn. The
        // hundred steps of "left" that follow turn it half a turn to (1, 0), so "up" must now
        // carry the ship toward positive x.
        Program.Play(50, "right");
        Assert.Equal(-1f, Bow().x, 2);
        Program.Play(100, "left");
        Assert.Equal(1f, Bow().x, 2);
        float x = player.transform.position.x;
        Program.Play(50, "up");
        Assert.True(player.transform.position.x > x + 0.5f);
    }

    [Fact]
    public void Fire_AShotFromEachSideHitsTheEnemyOrSplashesAndIsGoneAfterItsClip()
    {
        var enemy = Get<Enemy>("small");
        // The bow points along -y, so the broadsides fire along ±x: the shot toward x = 5 hits the
        // enemy and the other one misses. Two firing sounds, one from each side, are expected.
        Put("small", 5f, 0f);
        var heard = Heard(() => Program.Play(30, "fire"));
        Assert.Equal(2, Count(heard, "sound BulletFiring"));
        Assert.Equal(40, enemy.health);
        // The hit sound's volume falls with distance, so at 5 units it must come out between a
        // quarter and a half.
        Assert.InRange(Volume(heard, "CannonHittingSound"), 0.25f, 0.5f);
        Assert.DoesNotContain("SplashSound", heard);
        // A bullet that has hit stops dead and plays its "Hit" state, and it stays in the scene
        // until that clip ends.
        Assert.Contains(Engine.objects, go => go.name == "bullet(Clone)" && go.GetComponent<Rigidbody2D>().velocity.magnitude == 0f && go.GetComponent<Animator>().state == "Hit");
        // Within 150 more steps the missed shot splashes, and both bullets are then destroyed.
        heard = Heard(() => Program.Play(150));
        Assert.Contains("sound SplashSound", heard);
        Assert.Equal(0, Count("bullet(Clone)"));
    }

    [Fact]
    public void EnemyShips_ChaseFrom12To4Point5TurnBroadsideAndFire()
    {
        // The other two enemies are parked far away, so only "normal" acts, starting 11 units
        // below the origin.
        Put("small", 50f, 50f);
        Put("big", 60f, 60f);
        Put("normal", 0f, -11f);
        var heard = Heard(() => Program.Play(300));
        var normal = Find("normal").transform;
        Assert.InRange(normal.position.magnitude, 2.5f, 4.5f);
        // The bearing of the ship's right side minus the bearing from the ship to the player stays
        // within ±10°, which means the broadside faces the player.
        Assert.InRange(Bearing(new Vector3(), normal.right) - Bearing(normal.position, player.transform.position), -10f, 10f);
        Assert.Contains("sound BulletFiring", heard);
    }

    [Fact]
    public void PlayerHit_LowersHealthAndTheBarAndAtZeroTheGameIsLost()
    {
        Put("small", 50f, 50f);
        // At distance 4 the enemy is inside its 4.5 holding range, so it stays put and fires. The
        // absent splash shows that its shot hit the player and took 10 health.
        Put("normal", 0f, -4f);
        var heard = Heard(() => Program.Play(170));
        Assert.Equal(90, player.health);
        Assert.DoesNotContain("SplashSound", heard);
        Assert.Equal(90f, Get<Slider>("healthBar").value);
        // With health set to 10, the next hit brings it to exactly 0. The end screen opens and the
        // time scale drops to 0, which freezes the game.
        player.health = 10;
        Program.Play(130);
        Assert.Equal(0, player.health);
        Assert.True(Find("endScreen").activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void EnemySunk_StagesOfDamageThenItSinksDropsPowerUpsAndScores()
    {
        var big = Get<Enemy>("big");
        var animator = Get<Animator>("big");
        // The animator stage is asserted only after a step, so each TakeDamage is followed by
        // Play(1) before the state is read.
        Program.Play(1);
        big.TakeDamage(20);
        Program.Play(1);
        Assert.Equal("Destroyed1", animator.state);
        big.TakeDamage(20);
        Program.Play(1);
        Assert.Equal("Destroyed2", animator.state);
        // The third hit of 20 sinks the ship. It explodes once, drops at least two power-ups and
        // adds 3 points.
        var heard = Heard(() => big.TakeDamage(20));
        Assert.Contains("sound ShipExplosionSound", heard);
        Assert.True(Items() >= 2);
        Assert.Equal(3, Get<ItemsHandler>("itemsHandler").getEnemyPoints());
        // A hit on a ship that is already sinking plays no second explosion and adds no points.
        heard = Heard(() => big.TakeDamage(20));
        Assert.DoesNotContain("ShipExplosionSound", heard);
        Assert.Equal(3, Get<ItemsHandler>("itemsHandler").getEnemyPoints());
        Program.Play(1);
        Assert.False(big.alive);
        Assert.Equal("Destroyed3", animator.state);
        // About fifty steps after the "Destroyed3" stage, the ship's object is removed.
        Program.Play(52);
        Assert.Equal(0, Count("big"));
    }

    [Fact]
    public void PowerUps_ApplyCountOnTheHudAndInTheScoreAndAreGone()
    {
        var items = Get<ItemsHandler>("itemsHandler");
        Program.Play(1);
        player.health = 50;
        foreach (var item in new[] { items.itemHealth, items.itemSpeed, items.itemAttack })
        {
            // One item of each kind is spawned on the player, so a single step picks up all three.
            // Holding "fire" in that step makes a bullet that shows the raised damage.
            Object.Instantiate(item, player.transform.position, Quaternion.identity);
        }
        Program.Play(1, "fire");
        Assert.Equal(100, player.health);
        Assert.Equal(4f, player.speed);
        Assert.Equal(30, Engine.objects.First(go => go.name == "bullet(Clone)").GetComponent<Bullet>().damage);
        Assert.Equal("1", Text("speed"));
        Assert.Equal("1", Text("attack"));
        Assert.Equal(3, Highscores.scoreUpgrades);
        Assert.Equal(0, Items());
        // The capitalised "Speed" is rejected with a log line, and the speed counter stays at 1.
        var heard = Heard(() => Get<StatusBar>("hud").DisplayPowerUp("Speed"));
        Assert.Contains("Poweruptype can't be shown", heard);
        Assert.Equal("1", Text("speed"));
    }

    [Fact]
    public void Cure_StayingCountsDownAndFindsItLeavingEarlyResets()
    {
        // The cure circle sits at (0, -14). After 60 steps inside it, the countdown that began at
        // 5 reads 4.
        Put("player", 0f, -14f);
        Program.Play(60);
        Assert.True(Find("cureCircle").activeSelf);
        Assert.Equal("4", Text("countdown"));
        // Stepping out to (0, -10) hides the countdown and resets it to 5, so the stay must start
        // over.
        Put("player", 0f, -10f);
        Program.Play(1);
        Assert.False(Find("countdown").activeInHierarchy);
        Assert.Equal(5, Get<CountdownController>("countdown").countdownTime);
        Put("player", 0f, -14f);
        // After 200 steps back inside, the cure is still not collected. It is taken within the
        // next 80 steps, which lights the cure icon and starts the return timer.
        Program.Play(200);
        Assert.Equal(1, Count("cure"));
        Program.Play(80);
        Assert.Equal(1f, Get<Image>("cureItem").color.a);
        Assert.Equal(0, Count("cure"));
        Assert.True(Find("return").activeSelf);
        Assert.True(Get<Timer>("return").counting);
    }

    [Fact]
    public void ReturnTimer_CountsDownEachSecondAndAtZeroTheGameIsLost()
    {
        Find("return").SetActive(true);
        // These 100 steps run with the return display active, but before the cure is found. Only
        // PlayerFoundCure starts it at 1:00.
        Program.Play(100);
        Find("return").SetActive(false);
        player.PlayerFoundCure();
        Assert.Equal("1:00", Text("return"));
        Program.Play(51);
        Assert.InRange(Get<Timer>("return").timerTime, 58.9f, 59.1f);
        Assert.StartsWith("0:5", Text("return"));
        // With half a second left, 52 more steps run the timer out and the game ends lost.
        Get<Timer>("return").timerTime = 0.5f;
        Program.Play(52);
        Assert.True(Find("endScreen").activeSelf);
        Assert.False(Get<Status>("status").hasWon);
    }

    [Fact]
    public void Win_ReachingHomeWithTheCureEndsTheGameWonWithTheTimeShown()
    {
        // Reaching home at (0, 8) without the cure does not end the game.
        Put("player", 0f, 8f);
        Program.Play(1);
        Assert.False(Find("endScreen").activeSelf);
        Put("player", 0f, 0f);
        Program.Play(50);
        // Counting the first step, 52 steps have been played, so the finished time shown is just
        // over one second, "0:01:0…".
        Win();
        Assert.True(Get<Status>("status").hasWon);
        Assert.Equal(0f, Time.timeScale);
        Assert.StartsWith("0:01:0", Text("time"));
    }

    [Fact]
    public void Highscores_ShowTheSavedBestsSaveABetterScoreAndShowItNextRun()
    {
        // These records are written after the constructor has already built the scene, so Build
        // runs again to load them.
        PlayerPrefs.SetFloat("scoreTime", 100f);
        PlayerPrefs.SetInt("scoreUpgrades", 5);
        PlayerPrefs.SetInt("scoreEnemies", 1);
        Program.Build();
        Program.Play(60);
        Get<Enemy>("big").TakeDamage(60);
        Win();
        // 100 seconds reads as 1:40:00 in minutes, seconds and hundredths.
        Assert.Equal("1:40:00", Text("best time"));
        Assert.Equal("5", Text("best upgrades"));
        Assert.Equal("1 points", Text("best enemies"));
        string time = Text("time");
        Assert.StartsWith("0:01:", time);
        Assert.Equal("0", Text("upgrades"));
        Assert.Equal("3 points", Text("enemies"));
        // The new time beats 100 seconds and 3 points beat 1, so both are saved. The 0 upgrades do
        // not beat 5, so the old best stays.
        Program.Build();
        Program.Play(1);
        Assert.Equal(time, Text("best time"));
        Assert.Equal("5", Text("best upgrades"));
        Assert.Equal("3 points", Text("best enemies"));
    }

    [Fact]
    public void RunClock_CountsInMinutesSecondsAndHundredthsStopsAtTheEndAndAnHourLoses()
    {
        var clock = Get<TimerHighscore>("clock");
        // The asserted readings tie 76 steps to about 1.51 seconds.
        Program.Play(76);
        Assert.Equal("0:01", Text("clock"));
        Assert.Matches("^:5[12]$", Text("hundredths"));
        Assert.Equal(":05", clock.displayMilliseconds(12.05f));
        // An hour on the run clock loses the game. The clock then stops, so 50 further steps still
        // show 60:00.
        clock.timerTime = 3600f;
        Program.Play(1);
        Assert.True(Find("endScreen").activeSelf);
        Program.Play(50);
        Assert.Equal("60:00", Text("clock"));
    }

    [Fact]
    public void Compass_SitsOnThePlayerAimsAtTheCureThenHomeSwingsAndHides()
    {
        var direction = Get<DirectionPointer>("directionPointer");
        var pointer = Find("pointer").transform;
        Put("player", 2f, 0f);
        direction.ShowDirection();
        // Over 60 steps the pointer stays on the player's x position. Its angle, measured against
        // the bearing to the cure at (0, -14), swings to about -15° and +15°.
        var swing = Enumerable.Range(0, 60).Select(i =>
        {
            Program.Play(1);
            Assert.Equal(2f, pointer.position.x);
            return Bearing(new Vector3(), pointer.right) - Bearing(player.transform.position, new Vector3(0f, -14f));
        }).ToList();
        Assert.InRange(swing.Min(), -17f, -13f);
        Assert.InRange(swing.Max(), 13f, 17f);
        // After 151 steps in all, the pointer hides itself.
        Program.Play(91);
        Assert.False(pointer.gameObject.activeSelf);
        // Once the cure is collected, ShowDirection aims the pointer home at (0, 8) instead.
        Get<Status>("status").cureIsCollected = true;
        direction.ShowDirection();
        Program.Play(1);
        Assert.InRange(Bearing(new Vector3(), pointer.right) - Bearing(player.transform.position, new Vector3(0f, 8f)), -17f, 17f);
    }

    [Fact]
    public void Friend_MeetingOpensTheDialogueSetsTheFlagsAndItFollows()
    {
        // Touching the friend sets both flags and moves the dialogue on from its first image to
        // its second.
        Put("player", -4f, -12f);
        Program.Play(1);
        Assert.True(player.FoundFriend);
        Assert.True(Get<Status>("status").storyIsShown);
        Assert.False(Find("image1").activeSelf);
        Assert.True(Find("image2").activeSelf);
        Put("player", -4f, 0f);
        // After the player moves away, the friend follows and keeps between 1 and 3.5 units off.
        Program.Play(500);
        Assert.InRange((Find("friend").transform.position - player.transform.position).magnitude, 1f, 3.5f);
    }

    [Fact]
    public void FactionShips_StayWhileThePlayerIsFarTurnHostileWhenShotAndArePushedByOthers()
    {
        var faction = Find("faction");
        Put("small", 50f, 50f);
        Put("faction", 40f, 0f);
        // With the player 40 units away, the faction ship does not move.
        Program.Play(50);
        Assert.Equal(40f, faction.transform.position.x);
        // An item spawned on top of the ship pushes it, so within two steps its sideways speed
        // exceeds 0.3.
        Object.Instantiate(Get<ItemsHandler>("itemsHandler").itemSpeed, faction.transform.position, Quaternion.identity);
        faction.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -2f);
        Program.Play(2);
        Assert.True(faction.GetComponent<Rigidbody2D>().velocity.x > 0.3f);
        Put("faction", 3f, 0f);
        faction.GetComponent<Rigidbody2D>().velocity = new Vector2();
        // Shots fired at the faction ship from 3 units make it hostile. Its Enemy and Animator are
        // switched on and its FactionShips component is removed.
        Program.Play(20, "fire");
        Assert.True(faction.GetComponent<Enemy>().enabled);
        Assert.True(faction.GetComponent<Animator>().enabled);
        Assert.Null(faction.GetComponent<FactionShips>());
    }

    [Fact]
    public void Vortex_SpinsAndPullsThePlayerAndAtAFifthEnemiesAroundItsCentre()
    {
        var centre = Find("vortex").transform.position;
        Put("player", 14f, -14f);
        Put("small", 10f, -14f);
        Program.Play(50);
        var enemy = Find("small").transform.position;
        Assert.InRange(Bearing(centre, player.transform.position), -21f, -18f);
        Assert.InRange(Bearing(centre, enemy), 169f, 171f);
        // The pull is measured as 2 minus the present distance, where 2 is taken as each ship's
        // starting distance from the centre. An enemy's pull must then come out at about a fifth
        // of the player's.
        float playerPull = 2f - (player.transform.position - centre).magnitude;
        float enemyPull = 2f - (enemy - centre).magnitude;
        Assert.InRange(enemyPull / playerPull, 0.15f, 0.25f);
        // Over these 50 steps the vortex itself turns until its right side bears about -100°.
        Assert.InRange(Bearing(new Vector3(), Find("vortex").transform.right), -101f, -99f);
    }

    [Fact]
    public void Algae_SlowsAnEnemyToAThirdUntilItLeavesAndAPatchOnSomethingGoes()
    {
        var enemy = Get<Enemy>("normal");
        Program.Play(1);
        Put("normal", -12f, -8f);
        Program.Play(1);
        // Inside the algae at (-12, -8), the enemy's speed of 2 drops to a third, and it returns
        // to 2 once the enemy is out.
        Assert.Equal(2f / 3f, enemy.speed, 4);
        Put("normal", -25f, -20f);
        Program.Play(1);
        Assert.Equal(2f, enemy.speed, 4);
        // An algae copy spawned on the player is gone after one step, while the placed algae patch
        // remains.
        Object.Instantiate(Find("algae"), player.transform.position, Quaternion.identity);
        Program.Play(1);
        Assert.Equal(0, Count("algae(Clone)"));
        Assert.Equal(1, Count("algae"));
    }

    [Fact]
    public void Islands_OneOnSomethingGoesAndShotsBurstOnThem()
    {
        Program.Play(1);
        Object.Instantiate(Find("island"), player.transform.position, Quaternion.identity);
        Put("island", 3f, 0f);
        Put("small", 50f, 50f);
        var heard = Heard(() => Program.Play(20, "fire"));
        // The island copy spawned on the player is removed. Shots fired at the island 3 units away
        // burst with the hit sound instead of splashing.
        Assert.Equal(0, Count("island(Clone)"));
        Assert.Contains("sound CannonHittingSound", heard);
        Assert.DoesNotContain("SplashSound", heard);
    }

    [Fact]
    public void Sounds_PlayByNameWithVarianceAndFallOffStopAndWarnOnAnUnknownName()
    {
        var audio = Get<AudioManager>("audioManager");
        var splash = audio.sounds.First(s => s.name == "SplashSound").source;
        var heard = Heard(() =>
        {
            audio.Play("SplashSound");
            audio.PlayRelativeToDistance("CannonHittingSound", 6f, 2);
            audio.Play("Trumpet");
        });
        // A played sound's volume varies around its base, so the splash's volume falls anywhere
        // from 0.72 to 0.88.
        Assert.InRange(Volume(heard, "SplashSound"), 0.72f, 0.88f);
        Assert.InRange(Volume(heard, "CannonHittingSound"), 0.24f, 0.294f);
        // An unknown name only logs a warning, so just two "sound " lines are expected.
        Assert.Contains("Sound: Trumpet not found!", heard);
        Assert.Equal(2, Count(heard, "sound "));
        Assert.True(splash.isPlaying);
        audio.Stop("SplashSound");
        Assert.False(splash.isPlaying);
    }

    [Fact]
    public void VolumeSetting_SetsTheMixerFollowsItBackAndRestoresItsColours()
    {
        var slider = Get<VolumeSlider>("settings");
        Program.Play(1);
        Get<SettingsMenu>("settings").SetVolume(-20f);
        // setValueToCurrentVolume reads the mixer level that SetVolume wrote back into the slider.
        slider.setValueToCurrentVolume();
        Assert.Equal(-20f, Get<Slider>("volume").value);
        var colour = slider.fill.color;
        slider.showSelectedColor();
        Assert.Equal(new Color(0f, 0f, 1f, 100f / 255f), slider.fill.color);
        Assert.Equal(new Color(0f, 0f, 0f, 160f / 255f), slider.settingsMenuImage.color);
        // Deselecting restores the fill colour saved before selection and turns the menu image
        // back to white.
        slider.showDeselectedColor();
        Assert.Equal(colour, slider.fill.color);
        Assert.Equal(new Color(1f, 1f, 1f, 1f), slider.settingsMenuImage.color);
    }
}
