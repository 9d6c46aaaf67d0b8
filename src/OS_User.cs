using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's profile, kept in PlayerPrefs as one JSON string under SaveKey.
/// </summary>
public class OS_User
{
    const string SaveKey = "OS_User";

    static OS_User _mange = null;
    public static OS_User Mange
    {
        get
        {
            if (_mange == null)
            {
                _mange = new OS_User();
            }
            return _mange;
        }
    }

    #region 基础信息
    public bool isFirstLogin = true;
    public string UserLanguage;
    public string PackageTime;
    public string LoginDay;
    public int _gem;
    public int _arenaLevel = 1;
    public int _useSkin = 3001;
    public List<int> _skinList = new List<int>() { 3001 };
    #endregion

    #region 游戏统计
    public int GameNum;
    public int GameNum_Level;
    public int GameNum_Less;
    public int Task_GameNum;
    public int _gameIntervalNum;
    public int StageMaxScore;
    public int EndlessScore;
    public int PreviousRecord;
    public int RefreshRecord;
    public int RiseAgainCount;
    public int ThroughObstacles;
    public int SinglePassMaxNum;
    #endregion

    #region 每日标记
    public bool firstDieForEveryDay = true;
    public bool refreshRecordForEveryDay = true;
    #endregion

    /// <summary>
    /// Reads the saved profile over the new one's defaults, then calls back.
    /// </summary>
    public void init(Action callBack)
    {
        string json = PlayerPrefs.GetString(SaveKey);
        if (!string.IsNullOrEmpty(json))
        {
            JsonConvert.PopulateObject(json, this, new JsonSerializerSettings() { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }
        if (callBack != null)
        {
            callBack();
        }
    }

    public void saveData()
    {
        PlayerPrefs.SetString(SaveKey, JsonConvert.SerializeObject(this));
        PlayerPrefs.Save();
    }

    public void changeGem(int total)
    {
        _gem = total;
    }

    public void addSkin(int skinId)
    {
        if (!_skinList.Contains(skinId))
        {
            _skinList.Add(skinId);
        }
    }

    /// <summary>
    /// The gift package is due waitTime seconds from now.
    /// </summary>
    public void setPackageTime(int waitTime)
    {
        PackageTime = DateTime.Now.AddSeconds(waitTime).ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// A login on a new day turns the daily flags back on.
    /// </summary>
    public void checkLoginDay()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (LoginDay != today)
        {
            LoginDay = today;
            firstDieForEveryDay = true;
            refreshRecordForEveryDay = true;
        }
    }
}
