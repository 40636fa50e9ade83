using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One class, so that the tests share the engine one at a time. Each starts a scene afresh.
public class GameTests : IDisposable
{
    /// <summary>
    /// Static, so it holds the real console even though each test replaces Console.Out.
    /// </summary>
    static readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Scenes.Register();
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    static T Find<T>() => (T)(object)Object.FindObjectOfType(typeof(T));

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    /// <summary>
    /// The tests' numbers fit a full guard of 1000: three hits of 2 leave 994.
    /// </summary>
    static int Guard(Fight f) => (int)typeof(Fight).GetField("guard", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);

    /// <summary>
    /// Dead fighters lose their tag, so only live, active penguins count.
    /// </summary>
    static int Penguins() => GameObject.FindGameObjectsWithTag("fighter").Count(g => g.GetComponent<Fight>().team == 1);

    /// <summary>Starts the main scene with no penguins coming, and returns the player.</summary>
    static Fight Quiet()
    {
        Engine.Start("main");
        // An inactive spawner gets no Start or Update, so no waves come.
        Find<waveSpawner>().gameObject.SetActive(false);
        return Find<PlayerMovement>().GetComponent<Fight>();
    }

    static Fight Foe(Fight player, int strength)
    {
        var foe = Scenes.Fighter("foe", 1, player.gameState);
        foe.strength = strength;
        foe.GetComponent<Rigidbody2D>().position = player.GetComponent<Rigidbody2D>().position + new Vector2(0.5f, 0);
        return foe;
    }

    [Fact]
    public void SplashGivesWayToMenuAfterThreeSeconds()
    {
        Engine.Start("splash");
        // 180 frames still show the splash; the 6 more of 0.1 seconds bring the menu.
        Engine.Run(3);
        Assert.Equal("splash", Engine.scene);
        Engine.Run(0.1f);
        Assert.Equal("menu", Engine.scene);
    }

    [Fact]
    public void MenuStartsGameAndExits()
    {
        Engine.Start("menu");
        Assert.Null(Program.Do("click StartGame"));
        Engine.Frame();
        Assert.Equal("main", Engine.scene);
        Engine.Start("menu");
        Program.Do("click Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PlayerMovesWhereHeldNoFasterThanThree()
    {
        var body = Quiet().GetComponent<Rigidbody2D>();
        Program.Do("hold Horizontal 1");
        Program.Do("hold Vertical -1");
        Vector2 from = body.position;
        // With both axes full the speed is capped at 3, so one second covers about 3 units, 3/√2 ≈
        // 2.1 on each axis.
        Engine.Run(1);
        Vector2 moved = body.position - from;
        Assert.True(moved.x > 1.9f && moved.y < -1.9f, "moved " + moved);
        Assert.InRange(moved.magnitude, 2.7f, 3.2f);
    }

    [Fact]
    public void FightersLoseGuardRegainItAndFall()
    {
        var player = Quiet();
        var foe = Foe(player, 2);
        Frames(3);
        Assert.Equal(994, Guard(player));
        var foeBody = foe.GetComponent<Rigidbody2D>();
        Vector2 near = foeBody.position;
        foeBody.position = new Vector2(20, 20);
        // Out of reach, no guard comes back for ten frames; the eleventh regains 1.
        Frames(10);
        Assert.Equal(994, Guard(player));
        Engine.Frame();
        Assert.Equal(995, Guard(player));

        // A dead fighter leaves the fight, deals no hits, and is gone 5 seconds later.
        player.strength = 1000;
        foeBody.position = near;
        // A hit of 1000 takes the foe's whole guard in one frame.
        Engine.Frame();
        Assert.True(foe.dead);
        Assert.Equal("Untagged", foe.gameObject.tag);
        Engine.Run(4.9f);
        Assert.True(Guard(player) > 995);
        Assert.True(foe);
        Engine.Run(0.2f);
        Assert.False(foe);

        player.strength = 2;
        // The player dying leads to the lose scene 5 seconds on, since the scene sets deadIsLoss.
        Foe(player, 1000);
        Engine.Frame();
        Assert.True(player.dead);
        Assert.Equal("Untagged", player.gameObject.tag);
        Engine.Run(4.9f);
        Assert.Equal("main", Engine.scene);
        Engine.Run(0.2f);
        Assert.Equal("lose", Engine.scene);
    }

    [Fact]
    public void GuardBarFollowsGuard()
    {
        var player = Quiet();
        var bar = player.GetComponentsInChildren<RectTransform>()[0];
        var foe = Foe(player, 250);
        Frames(2);
        // Two hits of 250 leave 500 of 1000; with the foe inactive no more come, so the bar
        // settles at 0.5.
        foe.gameObject.SetActive(false);
        Frames(2);
        Assert.Equal(0.5f, bar.localScale.x, 3);
    }

    [Fact]
    public void ThievesTakeFishFromFullBucketsAndEscape()
    {
        Engine.Start("main");
        var spawner = Find<waveSpawner>();
        var buckets = Find<Flocking>().buckets;
        spawner.gameObject.SetActive(false);
        // With bucket 0 empty, thirty penguins placed on it all stay fighters; on the full bucket
        // 1 some penguin soon turns thief, shown by losing its fighter tag, and the bucket goes
        // down to 4.
        buckets[0].GetComponent<bucket>().fishes = 0;
        GameObject Try(Rigidbody2D at)
        {
            var penguin = Object.Instantiate(spawner.pingu);
            penguin.tag = "fighter";
            penguin.SetActive(true);
            penguin.transform.position = at.position;
            Frames(3);
            return penguin;
        }
        for (int i = 0; i < 30; i++)
        {
            var penguin = Try(buckets[0]);
            Assert.Equal("fighter", penguin.tag);
            penguin.SetActive(false);
        }
        GameObject thief = null;
        for (int i = 0; i < 30 && thief == null; i++)
        {
            var penguin = Try(buckets[1]);
            if (penguin.tag == "fighter") penguin.SetActive(false);
            else thief = penguin;
        }
        Assert.NotNull(thief);
        Assert.Equal(0, buckets[0].GetComponent<bucket>().Fishes());
        Assert.Equal(4, buckets[1].GetComponent<bucket>().Fishes());
        Assert.Contains("player: angry", log.ToString());

        // Up to 3 seconds for the thief to jump, by then above y = 4, inside the escape zone.
        for (int i = 0; i < 180 && !log.ToString().Contains("pingu: jump"); i++) Engine.Frame();
        Assert.Contains("pingu: jump", log.ToString());
        Assert.True(thief.transform.position.y > 4);
        Engine.Run(4.9f);
        Assert.True(thief);
        Engine.Run(0.2f);
        Assert.False(thief);
    }

    [Fact]
    public void EmptyBucketsLoseTheGame()
    {
        Quiet();
        foreach (var b in Find<Flocking>().buckets) b.GetComponent<bucket>().fishes = 0;
        Engine.Run(5);
        Assert.Equal("main", Engine.scene);
        Engine.Run(0.1f);
        Assert.Equal("lose", Engine.scene);
    }

    [Fact]
    public void WavesComeInTurnUntilWon()
    {
        // Through the menu, so the clock is past 2 seconds when the first wave waits 2 seconds.
        Engine.Start("menu");
        Engine.Run(3);
        Program.Do("click StartGame");
        Engine.Frame();
        var flocking = Find<Flocking>();
        flocking.player.gameObject.tag = "Untagged";
        // Untagging the player drops it from fighter searches, and 1000 fish per bucket keeps the
        // empty-bucket loss away while waves are counted.
        foreach (var b in flocking.buckets) b.GetComponent<bucket>().fishes = 1000;
        Engine.Run(1.9f);
        Assert.Equal(0, Penguins());
        int most = 0;
        // Ten seconds of the first wave, with at most 4 penguins at once.
        for (int i = 0; i < 600; i++)
        {
            Engine.Frame();
            most = Math.Max(most, Penguins());
        }
        Assert.Equal(4, most);

        // Beats each penguin once it has started.
        var seen = new GameObject[0];
        // A penguin is beaten the frame after it is first seen, so it has already started.
        bool Beat()
        {
            Engine.Frame();
            foreach (var p in seen.Where(p => p && p.tag == "fighter")) p.GetComponent<Fight>().LoseGuard(1000);
            seen = GameObject.FindGameObjectsWithTag("fighter");
            return Engine.scene == "main";
        }
        for (int i = 0; i < 600 && !log.ToString().Contains("Wave2"); i++) Beat();
        Assert.Contains("Announcer: Wave2", log.ToString());
        // After a wave ends, about 5 seconds pass with no penguins before the next wave's first
        // appear.
        Engine.Run(4.9f);
        Assert.Equal(0, Penguins());
        Engine.Run(0.2f);
        Assert.True(Penguins() > 0);
        for (int i = 0; i < 6000 && Beat(); i++) { }
        Assert.Equal("win", Engine.scene);
        Assert.Matches("Wave1(.|\n)*Wave2(.|\n)*Wave3(.|\n)*Wave4(.|\n)*scene win", log.ToString());
    }

    [Fact]
    public void EscapeOrQReturnsToMenu()
    {
        foreach (var key in new[] { "Escape", "Q" })
        {
            Quiet();
            // A frame first so the scene has started; the press is read only in the frame that
            // follows it.
            Engine.Frame();
            Program.Do("press " + key);
            Engine.Frame();
            Assert.Equal("menu", Engine.scene);
        }
    }

    [Fact]
    public void WavesTiltCameraAndPushRockedBodies()
    {
        var player = Quiet();
        Engine.Run(1);
        var waves = Find<RollingWaves>();
        Assert.Equal(Mathf.Sin(Time.time), waves.gamera.rotation.z, 4);
        // Velocity equals one frame's wave force at mass 1, force/60; the bucket, with no rocking
        // part, stays still.
        Assert.Equal(waves.GetWaveForce().x / 60, player.GetComponent<Rigidbody2D>().velocity.x, 4);
        Assert.Equal(Vector2.zero, Find<Flocking>().buckets[0].velocity);
    }

    [Fact]
    public void EndScreenWaitsTwoSecondsForAnyKey()
    {
        Engine.Start("win");
        Engine.Run(1.9f);
        Program.Do("press Space");
        Engine.Frame();
        Assert.Equal("win", Engine.scene);
        Engine.Run(0.2f);
        Assert.Equal("win", Engine.scene);
        Program.Do("press Return");
        Engine.Frame();
        Assert.Equal("menu", Engine.scene);
    }

    [Fact]
    public void BackgroundScrollsDepthFollowsHeightAndHintHides()
    {
        var player = Quiet();
        var hint = Find<autoDisable>().gameObject;
        player.GetComponent<Rigidbody2D>().position = new Vector2(0, 2);
        Engine.Frame();
        Assert.False(hint.activeSelf);
        // At y = 2 the hint hides and the depth z follows the height, to about 2.
        Assert.Equal(2, player.transform.position.z, 1);
        Engine.Start("menu");
        Engine.Run(2);
        // Two seconds of menu scroll the background by 0.04, 0.02 a second.
        Assert.Equal(0.04f, Find<Scroller>().GetComponent<RawImage>().uvRect.x, 4);
    }

    [Fact]
    public void RepeatedWinChangesNothing()
    {
        var state = Quiet().gameState;
        // The second Win, 3 seconds later, leaves the game in the win scene 5.1 seconds after the
        // first.
        state.Win();
        Engine.Run(3);
        state.Win();
        Engine.Run(2.1f);
        Assert.Equal("win", Engine.scene);
    }
}
