/*
 * Gives every test a fresh game and short helpers: xUnit makes a new instance for each test, so
 * the constructor resets preferences, time scale, purchase approval and the ad count before
 * Game.Start builds the first scene. Do sends command lines to Game.Do in order, Output also
 * captures what they print, and the properties find the hero and its parts by tag.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The stand-in engine is shared state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the start: its scene builder and its typed commands, from a fresh run.
public abstract class Play {
    protected Play () {
        // A null path keeps preferences in memory only, so no progress carries over between tests.
        PlayerPrefs.Open(null);
        Time.timeScale = 1f;
        UnityPurchasing.approvesPurchases = false;
        Advertisement.shown = 0;
        Game.Start();
    }

    protected static void Do (params string[] lines) {
        foreach (string line in lines) {
            Game.Do(line);
        }
    }

    protected static string Output (params string[] lines) {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try {
            Do(lines);
        } finally {
            // Restored in finally, so a failing command does not leave later console output
            // captured.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static void NewGame () {
        Do("click start", "event AnimationOnComplete");
    }

    protected static void ContinueAt (int level) {
        PlayerPrefs.SetInt(LevelManager.keyLevelNumber, level);
        // Start runs again so that the home screen reads the level just saved.
        Game.Start();
        Do("click continue");
    }

    protected static bool Showing (string path) {
        return GameObject.Find("Canvas/" + path) != null;
    }

    protected static GameObject Hero {
        get { return GameObject.FindGameObjectWithTag("Player"); }
    }

    protected static HeroController HeroController {
        get { return Hero.GetComponent<HeroController>(); }
    }

    protected static Animator HeroAnimator {
        get { return Hero.GetComponent<Animator>(); }
    }

    protected static Vector2 HeroVelocity {
        get { return Hero.GetComponent<Rigidbody2D>().velocity; }
    }

    protected static int EnemyHP {
        get { return GameObject.FindGameObjectWithTag("Enemy").GetComponent<EnemyController>().hp; }
    }
}
