/*
 * Checks GameHelper in the "Game" scene, through its public methods and the objects that Program's
 * builder gives it. Each test first gets the base class's fresh "Main" scene, then loads "Game",
 * whose frame runs Start. Online play and the master role are chosen by setting PhotonNetwork's
 * static fields directly. Results are read from PlayerPrefs, the UI components, the stub's
 * leaderboards and the clips that the sound source played.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : SceneTest
{
    /// <summary>
    /// Looked up on each read, so after a scene reload it gives the new scene's GameHelper.
    /// </summary>
    GameHelper Game => Script<GameHelper>();
    /// <summary>
    /// Reads the Camera component's enabled flag, which is separate from whether its object is
    /// active.
    /// </summary>
    static bool Enabled(GameObject camera) => camera.GetComponent<Camera>().enabled;

    /// <summary>
    /// xUnit makes a new instance for each test, so the base constructor's "Main" is dropped here
    /// and the scripts that started in it get OnDestroy.
    /// </summary>
    public GameTests() => Load("Game");

    [Fact]
    public void StartSetsUpTheMatch()
    {
        Assert.Equal(0, GameHelper.ScorePlayer + GameHelper.ScoreComputer);
        Assert.Equal(0, PlayerPrefs.GetInt("PAUSE"));
        Assert.False(Game.Pause.activeInHierarchy || Game.WinObj.activeInHierarchy || Game.LoseObj.activeInHierarchy);
        Assert.Equal("Player: 0", Game.PlayerText.text);
        Assert.Equal("Computer: 0", Game.ComputerText.text);
    }

    [Fact]
    public void CheckWinOrLoseAfterTheSeventhPoint()
    {
        // At 6 to 6 no side has won; the seventh point decides. A win is expected to raise coins
        // from 0 to 300, and the later loss from 300 to -200, so the balance may go negative.
        GameHelper.ScorePlayer = GameHelper.ScoreComputer = 6;
        Game.CheckWinOrLose();
        Assert.False(Game.Pause.activeInHierarchy);

        GameHelper.ScorePlayer = 7;
        Game.CheckWinOrLose();
        Assert.Equal(300, Coins);
        Assert.Equal("Done", PlayerPrefs.GetString(Menue.level_name));
        Assert.Equal(7, PlayGamesPlatform.Instance.leaderboards["LEADERBOARD_ID"]);
        Assert.True(Game.WinObj.activeInHierarchy && Game.Pause.activeInHierarchy);
        Assert.Equal(1, PlayerPrefs.GetInt("PAUSE"));
        Assert.Same(Game.win_clip, Find<AudioSource>("Sound Effects").played[^1]);

        GameHelper.ScorePlayer = 0;
        GameHelper.ScoreComputer = 7;
        Game.CheckWinOrLose();
        Assert.Equal(-200, Coins);
        Assert.True(Game.LoseObj.activeInHierarchy && !Game.WinObj.activeInHierarchy);
        Assert.Same(Game.lose_clip, Find<AudioSource>("Sound Effects").played[^1]);
    }

    [Fact]
    public void PauseAndResume()
    {
        Game.ToPause();
        Assert.Equal(1, PlayerPrefs.GetInt("PAUSE"));
        Assert.True(Game.Pause.activeInHierarchy);
        Game.ToResume();
        Assert.Equal(0, PlayerPrefs.GetInt("PAUSE"));
        Assert.False(Game.Pause.activeInHierarchy);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HomeAndRestartLoadTheirScenes(bool online)
    {
        // ToHome is expected to leave PhotonNetwork disconnected, so the flag is set again before
        // the restart.
        PhotonNetwork.connected = online;
        Game.ToHome();
        Assert.Equal("Main", Scene);
        Assert.False(PhotonNetwork.connected);
        Load("Game");
        PhotonNetwork.connected = online;
        Game.ToRestart();
        Assert.Equal("Game", Scene);
    }

    [Theory]
    [InlineData(true, "Camera3D")]
    [InlineData(false, "Camera3DPlayer2")]
    public void ToogleChangedSwitchesCameras(bool master, string camera3D)
    {
        // Toggle's isOn starts true, so the first call expects 3D mode; the master should get
        // Camera3D and the other client Camera3DPlayer2.
        PhotonNetwork.connected = true;
        PhotonNetwork.isMasterClient = master;
        Game.ToogleChanged();
        Assert.Equal("3D Mode", Game._Toggle.transform.GetChild(1).GetComponent<Text>().text);
        Assert.True(Enabled(GameObject.Find(camera3D)));
        Assert.False(Enabled(Game.Camera2D));

        Game._Toggle.isOn = false;
        Game.ToogleChanged();
        Assert.Equal("2D Mode", Game._Toggle.transform.GetChild(1).GetComponent<Text>().text);
        Assert.True(Enabled(Game.Camera2D));
        Assert.False(Enabled(Game.Camera3D) || Enabled(Game.Camera3DPlayer2));
    }

    [Fact]
    public void NamesOnlineComeByRPC()
    {
        PhotonNetwork.connected = true;
        Game.SetPlayerCall("Ann");
        Game.SetComputerCall("Bob");
        Assert.Equal(("Ann", "Bob"), (Menue.PlayerName, Menue.ComputerName));
        Assert.Equal("Ann: 0", Game.PlayerText.text);
        Assert.Equal("Bob: 0", Game.ComputerText.text);

        // Offline, the score text is expected to read "Computer" even though Menue.ComputerName
        // still holds "Bob".
        PhotonNetwork.connected = false;
        Game.UpdateScore();
        Assert.Equal("Computer: 0", Game.ComputerText.text);
    }

    [Fact]
    public void AWinOnlineLeavesTheLevelUnmarked()
    {
        PhotonNetwork.connected = true;
        Game.Win();
        Assert.False(PlayerPrefs.HasKey(Menue.level_name));
    }

    [Fact]
    public void TimerCountsDownOnceASecond()
    {
        // Run(1) is 100 frames. The text is expected to reach "0 : 0" within 121 seconds and to
        // stay there.
        PlayerLoop.Run(1);
        Assert.Equal("1 : 60", Game._Timer.text);
        PlayerLoop.Run(120);
        Assert.Equal("0 : 0", Game._Timer.text);
        PlayerLoop.Run(5);
        Assert.Equal("0 : 0", Game._Timer.text);
    }
}
