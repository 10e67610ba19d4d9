/*
 * Runs one match. Two static scores feed the score labels, and CheckWinOrLose turns a score above
 * six into the win or lose panel, with an Icons change kept in PlayerPrefs. A coroutine counts
 * down the clock shown in _Timer. Online, the player names arrive through Photon RPCs, and leaving
 * or restarting first disconnects, so the scene loads in the disconnect callback. A toggle
 * switches between the 2D camera and a 3D camera; a connected non-master client gets
 * Camera3DPlayer2 instead of Camera3D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameHelper : MonoBehaviour
{
    /// <summary>
    /// Static, so every GameHelper shares these scores and they outlive scene loads; Start sets
    /// both back to zero.
    /// </summary>
    public static int ScoreComputer = 0;
    public static int ScorePlayer = 0;

    public GameObject WinObj;
    public GameObject LoseObj;
    public GameObject Pause;

    public AudioClip win_clip;
    public AudioClip lose_clip;

    public GameObject Camera2D;
    public GameObject Camera3D;
    public GameObject Camera3DPlayer2;
    /// <summary>
    /// Scene that OnDisconnectedFromPhoton loads; ToHome and ToRestart set it before they
    /// disconnect.
    /// </summary>
    string Previos = "Main";
    public Toggle _Toggle;
    public static bool Mode3d = true;

    private int Seconds;
    private int Min;

    public Text _Timer;

    public Text PlayerText;
    public Text ComputerText;

    // Start is called before the first frame update
    void Start()
    {
        // Seconds starts at 0 so the first Timer tick rolls it to 60 and takes Min from 2 to 1.
        Seconds = 0;
        Min = 2;

        Pause.SetActive(false);
       
        

        ToogleChanged();


        



       


        WinObj.SetActive(false);
        LoseObj.SetActive(false);
        PlayerPrefs.SetInt("PAUSE", 0);
        ScoreComputer = 0;
        ScorePlayer = 0;
        // Online, the labels are filled by the SetPlayer and SetComputer RPCs instead.
        if (!PhotonNetwork.connected)
            UpdateScore();
        StartCoroutine(Timer());
    }

    public void Win()
    {
        // Online wins do not mark the level as done.
        if (!(PhotonNetwork.connected))
            PlayerPrefs.SetString(Menue.level_name, "Done");

        Social.ReportScore(ScorePlayer, "LEADERBOARD_ID", (bool success) => {
            Debug.Log("DONE");

        });
        int Icons = PlayerPrefs.GetInt("Icons");
        Icons += 300;
        PlayerPrefs.SetInt("Icons", Icons);


        PlayerPrefs.SetInt("PAUSE", 1);
        Pause.SetActive(true);
        WinObj.SetActive(true);
        LoseObj.SetActive(false);
        GameObject.Find("Sound Effects").GetComponent<AudioSource>().PlayOneShot(win_clip);

    }

    public void Lose()
    {
        PlayerPrefs.SetInt("PAUSE", 1);
        Pause.SetActive(true);
        WinObj.SetActive(false);
        LoseObj.SetActive(true);
        int Icons = PlayerPrefs.GetInt("Icons");
        Icons -= 500;
        PlayerPrefs.SetInt("Icons", Icons);
        GameObject.Find("Sound Effects").GetComponent<AudioSource>().PlayOneShot(lose_clip);


    }


    //-----------------UnStable network
    public void SetPlayerCall(string P)
    {
        PhotonView photonView = PhotonView.Get(this);
        // AllBuffered keeps the call on the room, so players who join later also get the name;
        // SetComputerCall uses All, which reaches only those present.
        photonView.RPC("SetPlayer", PhotonTargets.AllBuffered, P);
    }
    public void SetComputerCall(string C)
    {
        PhotonView photonView = PhotonView.Get(this);
        photonView.RPC("SetComputer", PhotonTargets.All, C);
    }
    [PunRPC]
    public void SetPlayer(string p)
    {

        Menue.PlayerName = p;
        PlayerText.text = Menue.PlayerName + ": " + ScorePlayer;
    }

    [PunRPC]
    public void SetComputer(string C)
    {
        Menue.ComputerName = C;
        ComputerText.text = Menue.ComputerName + ": " + ScoreComputer;
    }
  //-----------
    public void UpdateScore()
    {
        PlayerText.text = Menue.PlayerName + ": " + ScorePlayer;

        if (!PhotonNetwork.connected)
        ComputerText.text = "Computer" + ": " + ScoreComputer;
        else
        ComputerText.text = Menue.ComputerName + ": " + ScoreComputer;
    }

    public void CheckWinOrLose()
    {
        // Seven points ends the match. Both checks run, so if both scores pass six in one call,
        // Win and then Lose run and LoseObj is left shown.
        if (ScorePlayer > 6)
        {
            Win();
        }
        if (ScoreComputer > 6)
        {
            Lose();
        }
    }



    void Update()
    {
    }



    public void ToHome()
    {
        Previos = "Main";
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
        else
        SceneManager.LoadScene(Previos);
        
    }

    /// <summary>
    /// Photon callback after Disconnect; it loads whichever scene ToHome or ToRestart chose.
    /// </summary>
    public void OnDisconnectedFromPhoton()
    {
        SceneManager.LoadScene(Previos);
    }

    public void ToPause()
    {
        PlayerPrefs.SetInt("PAUSE", 1);
        Pause.SetActive(true);
    }

    public void ToResume()
    {
        PlayerPrefs.SetInt("PAUSE", 0);
        Pause.SetActive(false);
    }


    public void ToRestart()
    {
        Previos = "Game";
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
        else
        SceneManager.LoadScene(Previos);

       
        
    }


    /// <summary>
    /// The label is the Text on child 1 of the toggle; Start calls this so the cameras match the
    /// toggle's first state.
    /// </summary>
    public void ToogleChanged()
    {
        if (_Toggle.isOn)
        {
            Camera2D.GetComponent<Camera>().enabled = false;
            Camera3D.GetComponent<Camera>().enabled = true;
            Camera3DPlayer2.GetComponent<Camera>().enabled = false;
            _Toggle.gameObject.transform.GetChild(1).GetComponent<Text>().text = "3D Mode";
            Mode3d = true;

            if(PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
            {
                Camera3DPlayer2.GetComponent<Camera>().enabled = true;
                Camera3D.GetComponent<Camera>().enabled = false;
            }

        }
        else
        {
            Camera2D.GetComponent<Camera>().enabled = true;
            Camera3D.GetComponent<Camera>().enabled = false;

            if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
            {
                Camera3DPlayer2.GetComponent<Camera>().enabled = false; ;
            }

            _Toggle.gameObject.transform.GetChild(1).GetComponent<Text>().text = "2D Mode";
            Mode3d = false;
        }
    }




    IEnumerator Timer()
    {
        // From Seconds 0 and Min 2, the first tick gives 60 and 1, so the clock first reads "1 :
        // 60". Each time Seconds drops to 0 it wraps to 60 and Min falls; once Min would go below
        // 0, both are clamped to 0.
        Seconds -= 1;
        if (Seconds <= 0)
        {
            Seconds = 60;
            Min -= 1;

            if (Min < 0)
            {

                Seconds = 0;
                Min = 0;
            }
        }


        if (Min <= 0 && Seconds <= 0)
        {
            Min = 0;
            Seconds = 0;

        }

        yield return new WaitForSecondsRealtime(1);//real time, independent of the time scale
        _Timer.text = Min + " : " + Seconds;

        // Each tick starts a fresh coroutine after it sets the text, so the chain ends once "0 :
        // 0" is shown.
        if (Min > 0 || Seconds > 0)
        {
            StartCoroutine(Timer());
        }


    }
}
