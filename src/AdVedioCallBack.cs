/*
 * Receives ad results and schedules delayed full-screen ads from the Unity side, and survives
 * scene loads. Evledex4Unity.Init adds it to a GameObject whose name it registers with the Java ad
 * class. Awake schedules the launch ad 1.8 seconds later, which is after Init's RecordTimes has
 * already raised PLAYTIMES, so ShowFirstAd skips the ad on the very first launch. handleResult
 * runs a one-shot action set by SetCallback when the status is 1. ShowDelayFullScreen and
 * CancelPauseAd start and stop IEShowDelay by its string name.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdVedioCallBack : MonoBehaviour
{
    private static AdVedioCallBack mInstance;
    public static AdVedioCallBack Instance
    {
        get
        {
            return mInstance;
        }
    }
    private Action callback;

    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        StartCoroutine(IEShowFirstAd());
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }
    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            // int.Parse throws on non-numeric text; any status other than 1 leaves the stored
            // action pending for a later result.
            int status = int.Parse(result);
            if(status == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
                {
                    callback();
                    // Cleared so each action passed to SetCallback runs at most once.
                    callback = null;
                }
            }
        }
    }

    public void SetCallback(Action action)
    {
        callback = action;
    }

    public void DelayShow()
    {
        StartCoroutine(IEDelayShow());
    }

    IEnumerator IEDelayShow()
    {

        yield return new WaitForSeconds(4.0f);
        Evledex4Unity.Instance.ShowFirst();
    }

    IEnumerator IEShowFirstAd()
    {
        yield return new WaitForSeconds(1.8f);
        ShowFirstAd();
    }

    public void ShowFirstAd()
    {
        if(PlayerPrefs.GetInt("PLAYTIMES") != 1 )
        {
            Debug.Log("+++ Show First FullScreenAd After 1.8 Second ...");
            Evledex4Unity.Instance.ShowFullScreenAd("10");
        }
        else
        {
            Debug.Log("+++ This is first time play!!!");
        }
    }

    IEnumerator IEShowDelay(string adNumber)
    {
        float delayTime = 0;

        Debug.Log("+++ IEnumerator IEShowDelay()");

        if (adNumber == "11")
        {
            delayTime = 5;
        }
        else
        {
            delayTime = UnityEngine.Random.Range(0.1f,0.5f);
        }   

        while (true)
        {
            // Real time is used so the wait keeps counting while Time.timeScale is zero, as it is
            // during a pause.
            float t = Time.realtimeSinceStartup + delayTime;

            while (Time.realtimeSinceStartup < t)
            {
                yield return 0;
            }

            Evledex4Unity.Instance.ShowFullScreenAd(adNumber);
            Debug.Log("+++ Show Delay Ad after " + delayTime + " seconds");
            // Stopping by name ends this run after one ad, and also ends any other IEShowDelay
            // runs still pending on this object.
            StopCoroutine("IEShowDelay");
        }
   
    }

    public void ShowDelayFullScreen(string adNumber)
    {
        Debug.Log("+++ void ShowDelayFullScreen(string adNumber)");
        // Started by string so that the name-based StopCoroutine calls here and in CancelPauseAd
        // can find it.
        StartCoroutine("IEShowDelay",adNumber);
    }

    public void CancelPauseAd()
    {
        Debug.Log("+++ void CancelPauseAd()");
        StopCoroutine("IEShowDelay");
    }
}
