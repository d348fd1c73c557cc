/*
 * Receives payment results on the GameObject named PayCallback and passes a successful one to the
 * one-shot action set by SetCallback, which is then cleared.
 */
using UnityEngine;
using System;

public class AdPayCallback : MonoBehaviour
{
    private static AdPayCallback mInstance;
    public static AdPayCallback Instance
    {
        get
        {
            return mInstance;
        }
    }

    private Action<int, string> callback;

    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }
    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            // The text is read as "status,payid,payStr", so "1,5,gold" calls the action with 5 and
            // "gold"; with status "1", fewer than three fields or a non-numeric payid throws.
            string[] fields = result.Split(',');
            if (fields[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + fields[1]);
                Debug.Log("+++AdPayCallback payStr : " + fields[2]);
                if (callback != null)
                {
                    callback(int.Parse(fields[1]), fields[2]);
                    callback = null;
                }

            }
        }
    }

    public void SetCallback(Action<int, string> action)
    {
        callback = action;
    }
}
