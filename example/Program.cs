// The host: it stands in for Unity's scenes and taps, builds the scenes, then runs one command a line.
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Tests call the public RegisterScenes to build the same scenes, while Main and Run drive them
/// from text commands.
/// </summary>
public static class Program
{
    /// <summary>
    /// The GameObject constructor already puts the object in the loaded scene. An object created
    /// inactive stays in that list, but GameObject.Find and the default FindObjectsOfType skip it.
    /// </summary>
    static GameObject New(string name, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Returns the new component, not its object, so callers take .gameObject where a field holds a
    /// GameObject.
    /// </summary>
    static T New<T>(string name) where T : Component, new() => New(name).AddComponent<T>();

    /// <summary>
    /// Only registers the builders; nothing is built until SceneManager.LoadScene calls one after
    /// dropping the previous objects. Calling this again replaces the entries, so each test can
    /// call it.
    /// </summary>
    public static void RegisterScenes()
    {
        SceneManager.builders["Main"] = () =>
        {
            var menu = New("Menu");
            var admob = menu.AddComponent<AdmobHelper>();
            // Loading and LoginPopUp start inactive, so show lists them as inactive until a script
            // turns them on.
            admob.Loading = New("Loading", false);
            admob.LoadingMain = New("LoadingMain");
            admob.Reward = New("Reward");
            admob._obj1 = New<Button>("_obj1").gameObject;
            admob._obj2 = New<Button>("_obj2").gameObject;
            admob._obj3 = New<Button>("_obj3").gameObject;
            admob.FBButton = New("FBButton");
            admob.NameInputFailed = New<InputField>("NameInputFailed").gameObject;
            admob.LoginPopUp = New("LoginPopUp", false);
            // No field holds this object or "Name block"; the tests reach both by name through
            // GameObject.Find, which finds active objects only.
            New<Text>("icon text");
            menu.AddComponent<ChatHelper>();
            New<InputField>("Name block");
            // LoadingHelper is given the Image component itself, whose fillAmount show prints.
            menu.AddComponent<LoadingHelper>().LoadingValue = New<Image>("LoadingValue");
        };
        // Both scene names share one builder, so they build the same objects and differ only in
        // the name that GetActiveScene reports.
        SceneManager.builders["Game"] = SceneManager.builders["Game Online"] = () =>
        {
            var match = New("Match");
            // The PhotonView sits on the same object as GameHelper, because the stub's RPC only
            // invokes methods of behaviours on its own object.
            match.AddComponent<PhotonView>();
            var game = match.AddComponent<GameHelper>();
            game.WinObj = New("WinObj");
            game.LoseObj = New("LoseObj");
            game.Pause = New("Pause");
            game.Camera2D = New<Camera>("Camera2D").gameObject;
            game.Camera3D = New<Camera>("Camera3D").gameObject;
            game.Camera3DPlayer2 = New<Camera>("Camera3DPlayer2").gameObject;
            game._Toggle = New<Toggle>("_Toggle");
            // Background is added first, so Label is child 1; the tests read the mode text through
            // GetChild(1).
            New("Background").transform.parent = game._Toggle.transform;
            New<Text>("Label").transform.parent = game._Toggle.transform;
            game._Timer = New<Text>("_Timer");
            game.PlayerText = New<Text>("PlayerText");
            game.ComputerText = New<Text>("ComputerText");
            // AudioClip is not a component, so it is made with new and named only for the log line
            // PlayOneShot prints.
            game.win_clip = new AudioClip { name = "win_clip" };
            game.lose_clip = new AudioClip { name = "lose_clip" };
            New<AudioSource>("Sound Effects");
        };
    }

    static void Main()
    {
        RegisterScenes();
        // The menu that would choose the online game is not among the scripts: a room joined through PHOTON_ROLE chooses it.
        Menue.IsOnline = PhotonNetwork.connected;
        // PlayerLoop.Run(0) still runs one frame, so every script's Start has run before the first
        // command is read.
        SceneManager.LoadScene("Main");
        PlayerLoop.Run(0);
        for (string line; (line = System.Console.ReadLine()) != null; )
        {
            // Only the first space splits, so the argument keeps its spaces: "type Name block=Bob"
            // fails, but "type NameInputFailed=Ann Lee" gives command "type" and argument
            // "NameInputFailed=Ann Lee".
            var words = line.Trim().Split(' ', 2);
            try
            {
                Run(words[0], words.Length > 1 ? words[1] : null);
                // A frame runs after each command, so a key pressed by "key" is seen by Update and
                // then cleared, and scripts of a newly loaded scene run Start.
                PlayerLoop.Run(0);
            }
            catch (System.Exception e)
            {
                // A failing command only prints its exception, and the loop goes on. Invoked
                // methods throw their own exceptions, not TargetInvocationException, because of
                // DoNotWrapExceptions.
                System.Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    static void Run(string command, string argument)
    {
        switch (command)
        {
            case "type":
                // Splits at the first '='. An argument with no '=' throws
                // IndexOutOfRangeException, which Main reports.
                var nameAndText = argument.Split('=', 2);
                GameObject.Find(nameAndText[0]).GetComponent<InputField>().text = nameAndText[1];
                break;
            case "toggle":
                // Needs an active GameHelper; outside the game scenes the empty array throws.
                var game = Object.FindObjectsOfType<GameHelper>()[0];
                game._Toggle.isOn = !game._Toggle.isOn;
                game.ToogleChanged();
                break;
            case "key":
                // Parsing is case-sensitive, and Escape is the only KeyCode defined.
                PlayerLoop.Press(System.Enum.Parse<KeyCode>(argument));
                break;
            case "wait":
                // Seconds are read with the invariant culture and rounded to 10 ms frames: "0.5"
                // runs 50 frames, then Main runs one more.
                PlayerLoop.Run(double.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            default:
                // Any other word is a public method name looked up on every active script. Each
                // script that has the method is called, with the argument as its one parameter or
                // with none.
                var taps = Object.FindObjectsOfType<MonoBehaviour>().Select(b => (b, method: b.GetType().GetMethod(command))).Where(t => t.method != null).ToArray();
                if (taps.Length == 0)
                    System.Console.WriteLine("No script here has " + command);
                foreach (var (script, method) in taps)
                    method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new object[] { argument }, null);
                break;
        }
    }

    static void Show()
    {
        System.Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        // Includes inactive objects, in the order they were created in the scene.
        foreach (var gameObject in Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject))
        {
            // Each component of a listed UI type adds one fragment; Transform and the scripts add
            // nothing.
            var state = gameObject.GetComponents<Component>().Select(component => component switch
            {
                Text t => " text=\"" + t.text + "\"",
                InputField f => " text=\"" + f.text + "\"",
                Button b => " interactable=" + b.interactable,
                Toggle t => " isOn=" + t.isOn,
                Image i => " fillAmount=" + i.fillAmount.ToString(CultureInfo.InvariantCulture),
                Camera camera => " enabled=" + camera.enabled,
                _ => "",
            });
            // Uses activeInHierarchy, so a child of an inactive parent prints as inactive.
            System.Console.WriteLine("  " + gameObject.name + (gameObject.activeInHierarchy ? " active" : " inactive") + string.Concat(state));
        }
        // The sorted dictionary lists the PlayerPrefs in key order.
        foreach (var (key, value) in PlayerPrefs.values)
            System.Console.WriteLine("  PlayerPrefs " + key + " = " + value);
    }
}
