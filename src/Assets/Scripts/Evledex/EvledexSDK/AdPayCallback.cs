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
            char[] sp = { ',' };
            string[] tmp = result.Split(sp);
            if (tmp[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + tmp[1]);
                Debug.Log("+++AdPayCallback payStr : " + tmp[2]);
                if (callback != null)
                {
                    callback(int.Parse(tmp[1]), tmp[2]);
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
