// The start: does Unity's part and no more. It builds each scene's objects with the values the
// inspector would set and runs frames of 1/60 s on the engine stand-in, pressing buttons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using com.adjust.sdk;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the example: Main picks a mode from its first argument, and BuildScene
/// fills each scene index when Host loads it, reading items again on every level load.
/// </summary>
public static class Program
{
    /// <summary>
    /// Where the level's items stand, as X:Z; by default a few in the vacuum's way.
    /// </summary>
    public static List<Vector3> items = new List<Vector3> { new Vector3(0, .5f, 20), new Vector3(-1, .5f, 30), new Vector3(1.5f, .5f, 40) };

    /// <summary>
    /// Returns 0 after either mode has run, and 2 when the first argument is missing or unknown,
    /// after writing a usage line to standard error.
    /// </summary>
    public static int Main(string[] args)
    {
        // Demo mode: the only scene object is an AnalyticsDemo, and each later argument is a GUI
        // caption clicked on its own frame, after which the captions drawn that frame are printed.
        if (args.Length > 0 && args[0] == "demo")
        {
            Host.buildScene = index => new GameObject("AnalyticsDemo").AddComponent<AnalyticsDemo>();
            Host.Launch();
            Host.Frame();
            foreach (var caption in args.Skip(1))
            {
                Host.Click(caption);
                Host.Frame();
                Console.WriteLine("Screen: " + string.Join(" | ", Host.drawn));
            }
            return 0;
        }
        if (args.Length > 0 && args[0] == "game")
        {
            Game(args.Skip(1).ToList());
            return 0;
        }
        Console.Error.WriteLine("usage: see README.md");
        return 2;
    }

    /// <summary>
    /// Plays one level by pressing what a player would: Play on the menu, Continue on the first
    /// failure and Cancel after that, for at most 120 simulated seconds.
    /// </summary>
    static void Game(List<string> args)
    {
        var link = args.IndexOf("--link");
        if (link >= 0)
        {
            Adjust.installLink = args[link + 1];
            args.RemoveRange(link, 2);
        }
        if (args.Count > 0)
        {
            // Each remaining argument is one item written as X:Z with invariant-culture numbers,
            // e.g. "2.5:30" gives (2.5, .5, 30); any positions given replace the default list.
            items = args.Select(a => a.Split(':').Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToArray())
                .Select(p => new Vector3(p[0], .5f, p[1])).ToList();
        }
        Host.buildScene = BuildScene;
        Host.Launch();
        Host.Frame();
        // If the active scene is still the menu after the first frame, Play is pressed by loading
        // level 1.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            Debug.Log("Play pressed");
            SceneManager.LoadScene(1);
        }
        var continued = false;
        // 60 * 120 frames of 1/60 s is 120 simulated seconds; the loop also ends as soon as
        // Host.quit is set.
        for (int frame = 0; frame < 60 * 120 && !Host.quit; frame++)
        {
            Host.Frame();
            // The trigger is read after each frame; Failed and Dance are the only two values this
            // loop reacts to.
            var trigger = GameController.instance.character.animator.trigger;
            // continued lets Continue happen once only; a second Failed, or a Dance, presses
            // Cancel, which Host holds for the next frame only, so Cancel is pressed again each
            // frame while the trigger stays.
            if (trigger == "Failed" && !continued)
            {
                Debug.Log("Continue pressed");
                continued = true;
                GameController.instance.Continue();
            }
            else if (trigger == "Failed" || trigger == "Dance")
            {
                Host.Press("Cancel");
            }
        }
    }

    /// <summary>
    /// Scene 0 is the menu with the kept objects; scene N is level N.
    /// </summary>
    public static void BuildScene(int index)
    {
        // Scene 0 holds only the five manager objects; every other index builds the same level.
        if (index == 0)
        {
            new GameObject("ConfigManager").AddComponent<ConfigManager>();
            new GameObject("AdManager").AddComponent<AdManager>();
            new GameObject("AnalyticsController").AddComponent<AnalyticsController>();
            new GameObject("AdjustHandler").AddComponent<AdjustHandler>();
            new GameObject("ApplicationController").AddComponent<ApplicationController>();
            return;
        }
        // Components added while Host is loading get Awake only after this method returns, so
        // every field set below is in place when their Awake runs.
        var character = new GameObject("Character").AddComponent<CharacterController>();
        character.animator = character.gameObject.AddComponent<Animator>();
        // A 1x2x1 trigger raised by 1, so it spans from the feet at y 0 up to y 2.
        Box(character.gameObject, new Vector3(1, 2, 1), true).center = Vector3.up;
        character.meshChild = Child("Mesh", character.transform, Vector3.zero).transform;
        // The confetti sits 2 above the character's origin, at the top of its box.
        character.confetti = Child("Confetti", character.transform, Vector3.up * 2).AddComponent<ParticleSystem>();
        character.moveSpeed = 4;
        character.minX = -2;
        character.maxX = 2;
        character.maxWalkAngle = 15;
        character.minChangeInterval = 1;
        character.maxChangeInterval = 2;
        // The finish line below is placed at this same point, 60 ahead on Z.
        character.finishPoint = new Vector3(0, 0, 60);

        // The vacuum starts 6 ahead of the character on Z, and its 6x2x6 trigger is where
        // collectables get pulled toward the mouth.
        var vacuum = new GameObject("Vacuum") { tag = "VacuumCollider" }.AddComponent<VacuumController>();
        vacuum.transform.position = new Vector3(0, 0, 6);
        Box(vacuum.gameObject, new Vector3(6, 2, 6), true);
        var mouth = Child("Mouth", vacuum.transform, new Vector3(0, .5f, 0));
        mouth.tag = "DestroyCollider";
        Box(mouth, new Vector3(1.5f, 1.5f, 1.5f), true);
        vacuum.mouth = mouth.transform;
        character.vacuum = vacuum;

        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 15, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();
        var follow = camera.AddComponent<CameraController>();
        follow.addition = new Vector3(0, -5, -10);

        var ui = new GameObject("Canvas").AddComponent<UIController>();
        ui.progressBar = Child("ProgressBar", ui.transform, Vector3.zero).AddComponent<Image>();
        var combo = Child("ComboCircle", ui.transform, Vector3.zero);
        combo.AddComponent<Image>();
        combo.AddComponent<ComboCircleController>();

        // GameController gets the character, whose animator Game reads through
        // GameController.instance after each frame.
        new GameObject("GameController").AddComponent<GameController>().character = character;

        var finish = new GameObject("FinishLine") { tag = "FinishLine" };
        finish.transform.position = character.finishPoint;
        // 40 wide and 1 deep, so it covers the whole walkable range of X, -2 to 2.
        Box(finish, new Vector3(40, 2, 1), true);

        // One item per entry of items; the list is read on every level load, so a change to it
        // shows from the next level built.
        items.ForEach(position => Item(position));
    }

    /// <summary>
    /// Items are solid, not triggers, so they only meet trigger colliders such as the vacuum's;
    /// called outside a scene load, the new controller gets Awake at once.
    /// </summary>
    public static GameObject Item(Vector3 position)
    {
        var item = new GameObject("Item") { tag = "Collectable" };
        item.transform.position = position;
        Box(item, Vector3.one, false);
        item.AddComponent<Rigidbody>();
        item.AddComponent<CollectableController>();
        return item;
    }

    /// <summary>
    /// The parent is set before the local position, so the position given is relative to the
    /// parent.
    /// </summary>
    static GameObject Child(string name, Transform parent, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.parent = parent;
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// Returns the collider so a caller can set more on it, as the character's center.
    /// </summary>
    static BoxCollider Box(GameObject gameObject, Vector3 size, bool isTrigger)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }
}
