/*
 * Routes ad requests to MiliSdkUtil as string keys. Interstitial and reward calls pass the AD_TYPE
 * enum name, while banner show and hide pass fixed keys. The lazily created singleton also holds a
 * PlayerPrefs flag for the rating prompt.
 */
using System;
using UnityEngine;

public class AdMgr
{
	private static AdMgr _instance = null;
	public static AdMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AdMgr();
			}
			return _instance;
		}
	}

	public bool isEnabledAd(AD_TYPE type)
	{
		return MiliSdkUtil.GetInstance().IsEnabledAd(type.ToString());
	}

	#region ===InterAD===
	public void ShowInterAd(AD_TYPE type, Action adPlayClosedCallBack = null)
	{
		// The SDK's success flag is dropped here, so the caller only learns that the ad flow
		// finished, not whether it played.
		MiliSdkUtil.GetInstance().CreateAd(type.ToString(), (bool succ) =>
		{
			if (null != adPlayClosedCallBack)
			{
				adPlayClosedCallBack();
			}
		});
	}
	#endregion

	#region ===Banner===
	public void ShowBannerAd()
	{
		MiliSdkUtil.GetInstance().CreateAd("ad_banner", null);
	}

	public void HideBannerAd()
	{
		// Hiding goes through CreateAd too, using a separate key rather than a removal call.
		MiliSdkUtil.GetInstance().CreateAd("ad_c_banner", null);
	}
	#endregion

	#region ===VideoReward===
	public void ShowRewardVideoAd(AD_TYPE type, Action<bool> playResult = null)
	{
		MiliSdkUtil.GetInstance().CreateAd(type.ToString(), playResult);
	}
	#endregion
    public bool isYes
    {
        get
        {
            // Only the key's presence counts, not its value, so isYes turns true once btnYes has
            // run and stays true.
            if (PlayerPrefs.HasKey("HaoPing"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public void btnYes()
    {
        PlayerPrefs.SetString("HaoPing", "0");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.helixrush");
    }
}
