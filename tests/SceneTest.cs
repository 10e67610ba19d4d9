/*
 * Resets shared state before each test, because the scene list, PlayerPrefs, environment variables
 * and Photon and Menue fields are all static and live across tests; the assembly attribute turns
 * off parallel runs for the same reason. Load runs one frame after building a scene, so Start has
 * run before a test looks at it.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in the example's "Main" scene, as the game does, with empty PlayerPrefs and offline.
public abstract class SceneTest
{
    protected SceneTest()
    {
        // Environment variables hold for the whole process, so a value set by one test would reach
        // the next.
        foreach (var name in new[] { "PLAY_GAMES_USER", "ADMOB_NO_FILL" })
            Environment.SetEnvironmentVariable(name, null);
        PhotonNetwork.connected = PhotonNetwork.isMasterClient = Menue.IsOnline = false;
        (Menue.PlayerName, Menue.ComputerName) = ("Player", "Computer");
        Program.RegisterScenes();
        PlayerPrefs.DeleteAll();
        Load("Main");
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        PlayerLoop.Run(0);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Takes the first active script of that type; with none, indexing the empty array throws.
    /// </summary>
    protected static T Script<T>() => UnityEngine.Object.FindObjectsOfType<T>()[0];
    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static bool Unlocked => Find<Button>("_obj1").interactable && Find<Button>("_obj2").interactable && Find<Button>("_obj3").interactable;
    /// <summary>
    /// A missing "Icons" key reads as 0.
    /// </summary>
    protected static int Coins => PlayerPrefs.GetInt("Icons");
}
