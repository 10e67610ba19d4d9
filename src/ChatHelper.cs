using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene navigation plus reporting and blocking of chat users, with blocks kept in PlayerPrefs.
/// </summary>
public class ChatHelper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void ToMainLoadScene()
    {
        SceneManager.LoadScene("Main");
    }

    public void ReportEmail()
    {
        string mail = "report@support.example";
        string subject = "Objectionable Content";
        string bodyMessage = "Hi,\r\nPlease noted that there is Objectionable Content from user :" ;
        // The subject and body are URL-encoded, so their spaces and line break make a valid mailto link.
        Application.OpenURL("mailto:" + mail + "?subject=" + System.Uri.EscapeDataString(subject) + "&body=" + System.Uri.EscapeDataString(bodyMessage));
    }


    public void BlockUser()
    {

        if(string.IsNullOrEmpty(GameObject.Find("Name block").GetComponent<InputField>().text))
        {
            return;
        }
        string blockedName = GameObject.Find("Name block").GetComponent<InputField>().text;
        GameObject.Find("Name block").GetComponent<InputField>().text = string.Empty;
        // Blocked names fill keys "User 0", "User 1", and so on; the scan finds the first free
        // index, so with three stored the new one goes to "User 3". The same name can be stored
        // twice.
        int n = 0;
        for (; PlayerPrefs.HasKey("User " + n); n++)
        {

        }
        PlayerPrefs.SetString("User " + n, blockedName);


    }




}
