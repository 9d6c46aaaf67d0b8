// Stand-in for the ad SDK: it logs each ad by name and reports it as watched, or as "no ad" while
// NoAd is set (a test's own setting). No ad network is reached.
using System;
using UnityEngine;

public class MiliSdkUtil
{
    static MiliSdkUtil instance;

    /// <summary>While set, every ad reports "no ad" (false) to its callback.</summary>
    public static bool NoAd;

    public static MiliSdkUtil GetInstance()
    {
        if (instance == null) instance = new MiliSdkUtil();
        return instance;
    }

    public bool IsEnabledAd(string adName) => true;

    public void CreateAd(string adName, Action<bool> callBack)
    {
        Debug.Log("[Ad] " + adName + (NoAd ? " (no ad)" : string.Empty));
        callBack?.Invoke(!NoAd);
    }
}
