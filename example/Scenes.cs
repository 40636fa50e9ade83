// The host's part of the engine: builds the scenes that the scripts load, from the classes of
// src/. Blank objects stand in for the art.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// A builder runs when its scene loads, after the last scene's objects are forgotten; each new
    /// GameObject joins the scene simply by being constructed.
    /// </summary>
    public static void Register()
    {
        Engine.Register("splash", () => new GameObject("splash", typeof(splashtimeout)));
        Engine.Register("menu", () =>
        {
            new GameObject("menu", typeof(DummyMenu));
            new GameObject("background", typeof(RawImage), typeof(Scroller));
        });
        Engine.Register("main", MainScene);
        Engine.Register("win", () => new GameObject("win", typeof(endScreen)));
        Engine.Register("lose", () => new GameObject("lose", typeof(endScreen)));
    }

    /// <summary>
    /// The penguin templates are made after the flocking and the player, because each is given
    /// both.
    /// </summary>
    static void MainScene()
    {
        var state = new GameObject("GameState", typeof(GameState), typeof(AudioSource), typeof(AudioSource)).GetComponent<GameState>();
        var camera = new GameObject("camera");
        camera.transform.position = new Vector3(0, 0, -10);
        // Hands the waves the camera transform, whose rotation the waves then set.
        new GameObject("waves", typeof(RollingWaves)).GetComponent<RollingWaves>().gamera = camera.transform;

        var player = Fighter("player", 0, state, typeof(PlayerMovement), typeof(AutoZ), typeof(affectedBySidewaysRocking));
        // With this set, the player's death leads to the lose scene about 5 seconds later.
        player.deadIsLoss = true;
        var buckets = new[] { -1.5f, 1.5f }.Select(x =>
        {
            var b = new GameObject("bucket", typeof(Rigidbody2D), typeof(Animator), typeof(bucket)).GetComponent<Rigidbody2D>();
            b.position = new Vector2(x, -2);
            return b;
        }).ToArray();

        var flocking = new GameObject("flocking", typeof(Flocking)).GetComponent<Flocking>();
        var spawner = new GameObject("spawner", typeof(waveSpawner)).GetComponent<waveSpawner>();
        flocking.player = player.GetComponent<Rigidbody2D>();
        flocking.buckets = buckets;
        flocking.team = 1;
        flocking.gameLogic = state;
        flocking.waver = spawner;

        GameObject Penguin(string name)
        {
            var penguin = Fighter(name, 1, state, typeof(PenguinMovement), typeof(AutoZ), typeof(affectedBySidewaysRocking)).gameObject;
            penguin.GetComponent<PenguinMovement>().flocking = flocking;
            penguin.GetComponent<PenguinMovement>().playerAnim = player.GetComponent<Animator>();
            // Kept inactive as a template: it gets no Start or Update and is skipped by tag
            // searches, while copies made with Instantiate are activated to play.
            penguin.SetActive(false);
            return penguin;
        }
        spawner.gameState = state;
        spawner.announcer = new GameObject("Announcer", typeof(Animator)).GetComponent<Animator>();
        spawner.pingu = Penguin("pingu");
        spawner.pinguCare = Penguin("pinguCare");
        spawner.pinguPirate = Penguin("pinguPirate");

        // Fleeing penguins run up into it, above where penguins spawn.
        var escape = new GameObject("escapeZone", typeof(Collider2D));
        // The box spans x from -20 to 20 and y from 4 to 6, since its size is halved each way
        // around the centre.
        escape.tag = "escapeZone";
        escape.transform.position = new Vector3(0, 5, 0);
        escape.GetComponent<Collider2D>().size = new Vector2(40, 2);
        new GameObject("hint", typeof(autoDisable));
    }

    /// <summary>A body that fights, with a sword and a guard bar, and the given parts after its Fight.</summary>
    public static Fight Fighter(string name, int team, GameState state, params Type[] parts)
    {
        var body = new GameObject(name, new[] { typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(Fight) }.Concat(parts).ToArray());
        // Searches for the "fighter" tag are how fighters and penguins are counted; a fighter that
        // dies is untagged.
        body.tag = "fighter";
        var fight = body.GetComponent<Fight>();
        fight.team = team;
        fight.gameState = state;
        var sword = Child(body, "sword", typeof(SpriteRenderer));
        fight.swordRoot = sword.transform;
        fight.swordSprite = sword.GetComponent<SpriteRenderer>();
        // The bar's RectTransform becomes its transform, since the constructor takes a Transform
        // type as the transform; its x scale is read as the guard fraction, 0.5 after two hits of
        // 250 from a full 1000.
        Child(Child(body, "guard", typeof(GuardDisplay)), "bar", typeof(RectTransform));
        return fight;
    }

    /// <summary>
    /// Parenting keeps the child's zero localPosition, so it sits at the parent's position and
    /// moves with it.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] types)
    {
        var child = new GameObject(name, types);
        child.transform.parent = parent.transform;
        return child;
    }
}
