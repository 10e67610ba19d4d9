/*
 * Fills the LoadingValue bar by 0.01 every 0.03 real seconds, about three seconds to full, then
 * loads "Game Online" or "Game" according to Menue.IsOnline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LoadingHelper : MonoBehaviour
{
    public Image LoadingValue;
    bool StartAnimate;

    public void StartCaller()
    {
        StopAllCoroutines();//avoid multiple executions from the last event
        LoadingValue.fillAmount = 0;
        StartAnimate = true;
        StartCoroutine(Value());
    }


    IEnumerator Value()
    {
        

        yield return new WaitForSecondsRealtime(0.03f);

        LoadingValue.fillAmount += 0.01f;

        // StartAnimate lets a full bar trigger only one scene load; StartCaller restarts the bar
        // from zero.
        if (LoadingValue.fillAmount >= 1 && StartAnimate)
        {
            StartAnimate = false;
            if (Menue.IsOnline)
            {
                SceneManager.LoadScene("Game Online");
            }
            else
            {
                SceneManager.LoadScene("Game");
            }
        }
        else
        {
            StartCoroutine(Value());
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }

}
