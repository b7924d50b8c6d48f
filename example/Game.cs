/*
 * Runs the game from standard input. Main opens the prefs file and loads scene 0 through
 * SceneBuilder.Build, then hands each line to Do. Do runs one command and then steps the engine by
 * one or more fixed 1/60-second frames. Command maps the first word onto one of these: a click on
 * a registered button, a pad or joystick input, a faked contact between tagged objects, an
 * animation event, a wait or a state dump. Lookups go through the find calls, so only active
 * objects can be reached; a command aimed at something hidden prints a note but still takes a
 * frame, while an unknown command or name runs none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

// The start: does Unity's part. It builds the scene, runs frames, and turns typed lines into what a
// player does on the device or what the engine delivers. No rule of the game is here.
public static class Game {
    /// <summary>
    /// One fixed step of simulated time; wait divides by it, so wait 0.5 runs 30 frames and wait 1
    /// runs 60.
    /// </summary>
    public const float frameSeconds = 1f / 60;

    /// <summary>
    /// Maps a press or release name to the pad's message stem, to which Down or Up is appended:
    /// press jump sends JumpDown, release magic sends AttackMPUp.
    /// </summary>
    private static readonly Dictionary<string, string> padButtons = new Dictionary<string, string> {
        { "right", "Right" }, { "left", "Left" }, { "up", "Up" }, { "down", "Down" },
        { "jump", "Jump" }, { "attack", "Attack" }, { "magic", "AttackMP" }
    };
    /// <summary>
    /// The only names the event command will broadcast; any other name is reported as unknown.
    /// </summary>
    private static readonly string[] animationEvents = { "AnimationOnComplete", "ShowDialogue" };

    public static void Main (string[] args) {
        // Prefs are opened before the scene loads because scripts such as CoinManager read them in
        // Awake, which runs inside Engine.LoadScene.
        PlayerPrefs.Open("playerprefs.txt");
        Start();
        string line;
        // Reading stops at end of stream; each line is handled fully, its frames included, before
        // the next is read.
        while ((line = Console.ReadLine()) != null) {
            Do(line);
        }
    }

    public static void Start () {
        Engine.sceneBuilder = SceneBuilder.Build;
        Engine.LoadScene(0);
    }

    // One command, then one frame; an unknown command or name is answered and changes nothing.
    public static void Do (string line) {
        // Blank or all-space lines split to nothing and run no frame at all.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return;
        }
        // Starting at 1 means that a command that throws still advances one frame after its
        // exception is printed. Examples are wait with a non-number, or drag with fewer than two
        // numbers.
        int frames = 1;
        try {
            frames = Command(words[0], words.Skip(1).ToArray());
        } catch (Exception e) {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        if (frames < 0) {
            Console.WriteLine("unknown: " + line);
        }
        for (int i = 0; i < frames; i++) {
            Frame();
        }
    }

    // Returns how many frames to run, or -1 when the command or its name is unknown.
    private static int Command (string command, string[] names) {
        // Null when the command has no argument.
        string name = names.FirstOrDefault();
        switch (command) {
            case "click":
                // A name never registered is unknown; one that is registered but hidden is only
                // reported.
                if (!SceneBuilder.buttons.Any(pair => pair.Key == name)) {
                    return -1;
                }
                // Several buttons may share a name (home sits on both the game-over and pause
                // panels). The first registered one that is both active in the hierarchy and
                // interactable is clicked.
                var button = SceneBuilder.buttons.FirstOrDefault(pair => pair.Key == name && pair.Value.gameObject.activeInHierarchy && pair.Value.interactable).Value;
                if (button == null) {
                    Console.WriteLine(name + " is not showing");
                } else {
                    button.onClick();
                }
                return 1;
            case "press":
            case "release":
                // A missing or unlisted name returns -1 before anything is sent.
                if (name == null || !padButtons.ContainsKey(name)) {
                    return -1;
                }
                Showing("Canvas/HUDPanel/Pad", pad => pad.SendMessage(padButtons[name] + (command == "press" ? "Down" : "Up")));
                return 1;
            case "drag":
                // Drag takes two numbers as an offset from the joystick centre: drag 30 -10
                // touches (230, 190). The touch is sent only while the joystick object is found.
                Vector2 centre = SceneBuilder.joystickCentre;
                Showing("Canvas/HUDPanel/JoyStick", stick => Input.Touch(new Vector2(centre.x + float.Parse(names[0]), centre.y + float.Parse(names[1]))));
                return 1;
            case "drop":
                // Lifting is not guarded by Showing, so it works even while the HUD is hidden.
                Input.Lift();
                return 1;
            case "touch":
            case "leave":
                // The second name defaults to the hero's Player tag, so touch Coin makes the first
                // active Coin meet the hero; a missing first name gives null and so -1.
                return Contact(Find(name), Find(names.Length > 1 ? names[1] : "Player"), command == "touch");
            case "event":
                if (!animationEvents.Contains(name)) {
                    return -1;
                }
                // Sent to the GameObject of every Animator that FindObjectsOfType returns, so
                // every script on those objects may receive it.
                foreach (Animator animator in UnityEngine.Object.FindObjectsOfType<Animator>()) {
                    animator.gameObject.SendMessage(name);
                }
                return 1;
            case "wait":
                // Rounded to whole frames and never fewer than one: wait 0, wait -2 and wait 0.001
                // each run a single frame.
                return Math.Max(1, (int)Math.Round(float.Parse(name) / frameSeconds));
            case "show":
                Show();
                return 1;
            default:
                return -1;
        }
    }

    private static void Showing (string path, Action<GameObject> act) {
        GameObject gameObject = GameObject.Find(path);
        if (gameObject == null) {
            Console.WriteLine(path + " is not showing");
        } else {
            act(gameObject);
        }
    }

    // A level's things are tagged with their names; the hero is tagged Player.
    private static GameObject Find (string tag) {
        // A missing argument arrives as null and is not searched for.
        return tag == null ? null : GameObject.FindGameObjectWithTag(tag);
    }

    // Both objects get the contact message: a trigger's when either collider is a trigger.
    private static int Contact (GameObject first, GameObject other, bool enter) {
        // Either object not found, as for a tag with no active object, counts as an unknown name.
        if (first == null || other == null) {
            return -1;
        }
        Collider2D firstCollider = first.GetComponent<Collider2D>(), otherCollider = other.GetComponent<Collider2D>();
        // A disabled collider on either side sends nothing, though the command still takes its
        // frame.
        if (!firstCollider.enabled || !otherCollider.enabled) {
            Console.WriteLine("no contact: a collider is off");
        } else if (firstCollider.isTrigger || otherCollider.isTrigger) {
            // Each side's trigger message receives the other side's collider.
            first.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", otherCollider);
            other.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", firstCollider);
        } else {
            // Each side gets its own Collision2D naming only the other object; that field is what
            // EnemyController reads to spot the hero.
            first.SendMessage(enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", new Collision2D { gameObject = other });
            other.SendMessage(enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", new Collision2D { gameObject = first });
        }
        return 1;
    }

    // A frame, then the hero's animator controller, which the project lacks: Walk on the ground, else Jump.
    private static void Frame () {
        Engine.Frame(frameSeconds);
        GameObject hero = GameObject.FindGameObjectWithTag("Player");
        if (hero != null) {
            Animator animator = hero.GetComponent<Animator>();
            // Chosen after Engine.Frame, so the state follows the Ground value as scripts left it
            // this frame; with no active Player-tagged object nothing is played.
            animator.Play(animator.GetBool("Ground") ? "Walk" : "Jump", 0);
        }
    }

    private static void Show () {
        Transform canvas = GameObject.Find("Canvas").transform;
        // Only the canvas's direct children are listed, by their own active flag, so a nested
        // panel such as BuyCoinPanel inside ShopPanel never appears here.
        Console.WriteLine("panels: " + string.Join(" ", Enumerable.Range(0, canvas.childCount)
            .Select(i => canvas.GetChild(i).gameObject).Where(go => go.activeSelf).Select(go => go.name)));
        Console.WriteLine("level {0}, HP {1}, MP {2}, coins {3}, HP items {4}, MP items {5}", SceneBuilder.levelManager.levelNumber,
            SceneBuilder.hp.HP, SceneBuilder.mp.MP, SceneBuilder.coin.Coin, SceneBuilder.hpItem.HPItem, SceneBuilder.mpItem.MPItem);
        GameObject hero = GameObject.FindGameObjectWithTag("Player");
        if (hero != null) {
            Vector3 position = hero.transform.position;
            Vector2 velocity = hero.GetComponent<Rigidbody2D>().velocity;
            Console.WriteLine("hero: weapon {0}, at ({1:0.00}, {2:0.00}), velocity ({3:0.00}, {4:0.00}), facing {5}, animator: {6}",
                hero.GetComponent<HeroController>().Weapon, position.x, position.y, velocity.x, velocity.y,
                hero.transform.localScale.x > 0 ? "right" : "left",
                string.Join(" ", hero.GetComponent<Animator>().parameters.Where(p => p.Value.Equals(true)).Select(p => p.Key)));
        }
        // HP of each active Enemy-tagged object in find order; destroyed enemies no longer appear.
        Console.WriteLine("enemies HP: " + string.Join(" ", GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyController>().hp)));
        Console.WriteLine("camera x {0:0.00}", Camera.main.transform.position.x);
        GameObject dialogue = GameObject.Find("Canvas/DialoguePanel");
        // The line is printed only while the dialogue panel is active, since Find skips inactive
        // objects.
        if (dialogue != null) {
            Console.WriteLine("dialogue: " + dialogue.GetComponent<UnityEngine.UI.Text>().text);
        }
        Console.WriteLine("ads shown: " + Advertisement.shown);
    }
}
