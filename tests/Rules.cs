/*
 * Checks the rules the jobs rest on: enemy holding and volley timing, power-up drops and points,
 * the formats of the return timer and run clock, the return timer's pitch steps, and when a run's
 * time is saved. Each test uses the same Scene helpers and fresh scene as the jobs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class Rules : Scene
{
    [Theory]
    [InlineData("small", 1)]
    [InlineData("normal", 2)]
    [InlineData("big", 4)]
    public void EnemiesInside4Point5HoldTurnBowOrBroadsideAndFireTheirVolleyEvery2Point5Seconds(string type, int shots)
    {
        Put("small", 50f, 50f);
        Put("normal", 60f, 60f);
        Put("big", 70f, 70f);
        // The other two types are parked far off, so only the chosen type acts, 4 units below the
        // origin and inside its 4.5 holding range.
        Put(type, 0f, -4f);
        var heard = Heard(() => Program.Play(130));
        var ship = Find(type).transform;
        Assert.Equal(-4f, ship.position.y, 3);
        // One volley gives small 1 shot, normal 2 and big 4, and each volley plays one firing
        // sound.
        Assert.Equal(shots, Count("bulletEnemy(Clone)"));
        Assert.Equal(1, Count(heard, "sound BulletFiring"));
        // A small ship turns its bow (local -y) toward the player, and the others turn their right
        // side toward it. Either way the result should bear about 90°.
        var facing = ship.rotation * (type == "small" ? new Vector3(0f, -1f) : Vector3.right);
        Assert.InRange(Bearing(new Vector3(), facing), 80f, 100f);
        // No volley falls in the next 120 steps and one falls in the 10 steps after, which matches
        // the 2.5-second reload.
        heard = Heard(() => Program.Play(120));
        Assert.Equal(0, Count(heard, "sound BulletFiring"));
        heard = Heard(() => Program.Play(10));
        Assert.Equal(1, Count(heard, "sound BulletFiring"));
    }

    [Fact]
    public void ItemsHandlerFallsThroughTheTiersAndDealsEachItemOnceInThree()
    {
        var items = Get<ItemsHandler>("itemsHandler");
        // The drops land far from the player, so none is picked up and each stays in the scene to
        // be counted.
        var far = new Vector3(30f, 30f);
        var heard = Heard(() =>
        {
            items.DropPowerUps("small", far);
            Assert.Equal(1, items.getEnemyPoints());
            items.DropPowerUps("normal", far);
            Assert.Equal(3, items.getEnemyPoints());
            items.DropPowerUps("big", far);
            items.DropPowerUps("boat", far);
        });
        // Small, normal and big give 1, 2 and 3 points. The unknown "boat" only logs a line, so
        // the total is 6.
        Assert.Equal(6, items.getEnemyPoints());
        Assert.Contains("Enemy type not recognised", heard);
        var dropped = Engine.objects.Where(go => go.name.EndsWith("(Clone)")).Select(go => go.tag).ToList();
        Assert.True(dropped.Count >= 3);
        // Within each full run of three consecutive drops, all three kinds appear once.
        for (int i = 0; i + 3 <= dropped.Count; i += 3)
        {
            Assert.Equal(3, dropped.Skip(i).Take(3).Distinct().Count());
        }
    }

    [Fact]
    public void ReturnTimerShowsMinutesAndSecondsAndRaisesThePitchOncePerThreshold()
    {
        var timer = Get<Timer>("return");
        Assert.Equal("1:15", timer.displayTime(75.4f));
        Assert.Equal("1:05", timer.displayTime(65f));
        // Zero has its own "00:00" form. Other values show minutes and two-digit seconds, so 75.4
        // seconds reads 1:15.
        Assert.Equal("00:00", timer.displayTime(0f));
        var menu = Get<AudioManager>("audioManager").sounds.First(s => s.name == "MenuSound").source;
        player.PlayerFoundCure();
        Program.Play(1);
        // Setting the timer just above a threshold and running past it raises the menu sound's
        // pitch by one step, to 2 and then to 3.
        timer.timerTime = 36.5f;
        Program.Play(110);
        Assert.Equal(2f, menu.pitch);
        timer.timerTime = 14.5f;
        Program.Play(110);
        Assert.Equal(3f, menu.pitch);
    }

    [Fact]
    public void RunClockShowsHundredths()
    {
        var clock = Get<TimerHighscore>("clock");
        // The hundredths are cut off, not rounded, so 12.347 gives ":34".
        Assert.Equal(":34", clock.displayMilliseconds(12.347f));
        Assert.Equal(":05", clock.displayMilliseconds(12.05f));
    }

    [Fact]
    public void OnlyAWonTimeIsSavedTheFirstOrALowerOne()
    {
        Program.Play(10);
        // A lost run saves no time. A first win saves its time, about 0.2 seconds here, and a
        // slower win that follows leaves it unchanged.
        player.GameIsLost();
        Assert.Equal(0f, PlayerPrefs.GetFloat("scoreTime"));
        Program.Build();
        Program.Play(10);
        Win();
        float first = PlayerPrefs.GetFloat("scoreTime");
        Assert.InRange(first, 0.1f, 0.3f);
        Program.Build();
        Program.Play(20);
        Win();
        Assert.Equal(first, PlayerPrefs.GetFloat("scoreTime"));
    }
}
