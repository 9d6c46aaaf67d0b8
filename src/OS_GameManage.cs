/*
 * Drives one play session from login to results. At start it wires event listeners, logs the user
 * in and sets the language. After that it moves between hall, play, pause and game-over through
 * the CurrentGameState setter, whose switch shows and hides the hall, battle UI, ball, camera, gem
 * counter and ads. A round runs ArenaInit, the ball's free fall, checkpoint creation and scoring
 * per passed obstacle, then death, up to two revives, and onClearing, which saves records, credits
 * gems and opens the turntable or results window. Promotion raises the arena level and re-enters
 * the arena through the GameEnterArena event. User data is saved on quit, on focus loss and on
 * destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using System;

/// <summary>
/// Scene-wide controller reached through SingleClass. The four serialized managers are expected to
/// be assigned in the Inspector, because the state setter and round handlers call them directly.
/// </summary>
public class OS_GameManage : SingleClass<OS_GameManage>
{
    [SerializeField, Tooltip("大厅管理")]
    OS_HallUIManage hallManage;
    [SerializeField, Tooltip("战斗界面管理")]
    OS_BattleUIManage battleManage;
    [SerializeField, Tooltip("球球管理器")]
    OS_BallManage ballManage;
    [SerializeField, Tooltip("相机管理")]
    OS_CameraManage cameraManage;

    #region 语言
    SetLanguage _languageManage = null;
    /// <summary>
    /// Looked up on first use and then cached. The SetLanguage component is expected on this same
    /// GameObject.
    /// </summary>
    SetLanguage languageManage
    {
        get
        {
            if (_languageManage == null)
            {
                _languageManage = transform.GetComponent<SetLanguage>();
            }
            return _languageManage;
        }
    }
    #endregion
    #region 游戏分数
    int _playScore = 0;
    /// <summary>
    /// Every assignment, including the reset to 0 in onClearing, raises PlayScoreChange with the
    /// new value, so listeners receive each score change.
    /// </summary>
    public int PlayScore
    {
        get
        {
            return this._playScore;
        }
        set
        {
            this._playScore = value;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayScoreChange, PlayScore);
        }
    }
    #endregion

    #region 球掉落信息
    /// <summary>
    /// Set in onPlayFreeFallEnd from the ball's world Y at the moment its free fall ends.
    /// </summary>
    [HideInInspector]//下降Y坐标
    public float ballFallingPosY;
    #endregion

    #region 游戏状态属性
    GameState _currentGameState = GameState.InHall;
    /// <summary>
    /// Each assignment runs the switch for the new state before the backing field is written, so
    /// code called from inside a branch still reads the previous state. There is no same-state
    /// guard: assigning InGame twice resets the ball and rotation twice.
    /// </summary>
    public GameState CurrentGameState
    {
        get
        {
            return this._currentGameState;
        }
        set
        {
            switch (value)
            {
                case GameState.InHall:
                    {
                        // Returning to the hall clears arena leftovers, hides the battle UI,
                        // rebuilds the hall, moves ball and camera to their hall setup, shows the
                        // gem counter and hides the banner.
                        OS_ArenaManage.Manage.clearingSurvive();
                        battleManage.gameObject.SetActive(false);
                        hallManage.init();
                        ballManage.onHall();
                        cameraManage.onHall();
                        OS_GemManage.Instance.setGemActive(true);
                        AdMgr.Instance.HideBannerAd();
                    }
                    break;
                case GameState.InGame:
                    {
                        // isPromoted is set by showPromotedAward and is cleared only here, when
                        // play resumes in the new level.
                        if (isPromoted)
                        {
                            isPromoted = false;
                        }
                        battleManage.showMask(false);
                        battleManage.showMain();
                        hallManage.gameObject.SetActive(false);
                        // The building's rotation is zeroed before the ball is reset and rotation
                        // control is turned back on.
                        OS_ArenaManage.Manage.AllBuilding.localEulerAngles = Vector3.zero;
                        ballManage.reset();
                        SingleClass<OS_RotateManage>.Interface.setRotateState(true);
                        // The guidance overlay appears only on the first entry into play. The flag
                        // is cleared here so later rounds hide it.
                        if (OS_User.Mange.isFirstLogin)
                        {
                            battleManage.showGuidance();
                            OS_User.Mange.isFirstLogin = false;
                        }
                        else
                        {
                            battleManage.hideGuidance();
                        }
                        OS_GemManage.Instance.setGemActive(false);
                    }
                    break;
                case GameState.Stop:
                    {
                        SingleClass<OS_RotateManage>.Interface.setRotateState(false);
                        battleManage.showMask(true);
                    }
                    break;
                case GameState.GameOver:
                    {
                        // The ad type depends on whether the revives were used up. This check must
                        // run before onClearing, which sets riseAgainCount back to 0. In both
                        // cases the ad's callback shows the banner ad.
                        if (riseAgainCount >= maxRiseAgainCount)
                        {
                            AdMgr.Instance.ShowInterAd(AD_TYPE.Game_Death_Revive_Useup, () =>
                            {
                                AdMgr.Instance.ShowBannerAd();
                            });
                        }
                        else
                        {
                            AdMgr.Instance.ShowInterAd(AD_TYPE.Game_Death_Revive_Refused, () =>
                            {
                                AdMgr.Instance.ShowBannerAd();
                            });
                        }
                        onClearing();
                        OS_GemManage.Instance.setGemActive(true);
                    }
                    break;
            }
            this._currentGameState = value;
        }
    }
    #endregion

    #region 去广告
    public bool isNoAds
    {
        get
        {
            // True once the key exists, whatever value it holds.
            return PlayerPrefs.HasKey("NoAsd");
        }
        set
        {
            PlayerPrefs.SetInt("NoAsd", 1);
        }
    }
    #endregion

    #region 相关功能
    /// <summary>
    /// A round allows two revives. riseAgainCount counts revives used in the current round and
    /// is reset in onClearing.
    /// </summary>
    int maxRiseAgainCount = 2;
    int riseAgainCount = 0;
    float enterArenaTime = 0f;
    float firstStarGame = 0f;
    #endregion
    #region 场景中收集的金币
    int gemCount = 0;
    #endregion
    Dictionary<int, LevelDropData> _checkpointDropDic = null;
    /// <summary>
    /// Maps a level number (leveldrop) to its drop row. It is built on first use by reading table
    /// ids 1 through Count, so ids are expected to run contiguously from 1. When two rows share a
    /// leveldrop, the lower id wins. The lookups inside the loop go through this property, which by
    /// then returns the field just created.
    /// </summary>
    Dictionary<int, LevelDropData> checkpointDropDic
    {
        get
        {
            if (_checkpointDropDic == null)
            {
                _checkpointDropDic = new Dictionary<int, LevelDropData>();
                for (int i = 1; i <= DataManage.Manage.getTable<LevelDropData>().table.Count; i++)
                {
                    LevelDropData dropData = DataManage.Manage.getTable<LevelDropData>().getData(i);
                    if (!checkpointDropDic.ContainsKey(dropData.leveldrop))
                    {
                        checkpointDropDic.Add(dropData.leveldrop, dropData);
                    }
                }
            }
            return _checkpointDropDic;
        }
    }
    #region 判断游戏难度是否发生变化
    bool isPromoted = false;
    #endregion

    /// <summary>
    /// Listeners are registered before login starts, so events raised during login and the first
    /// arena entry are handled. A PlayStateChange carrying true starts the brief slow-motion
    /// coroutine.
    /// </summary>
    private void Start()
    {
        //注册事件
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameEnterArena, ArenaInit);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameArenaBePromoted, onArenaBePromoted);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameContinue, gameToContinue);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameClearing, gameOver);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.ReturnToTheHall, onReturnToTheHall);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayFreeFallEnd, onPlayFreeFallEnd);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayDie, onPlayerDie);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayStateChange, (obj) =>
        {
            if ((bool)obj)
            {
                StartCoroutine(setingGameTime());
            }
        });
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.ThroughCheckPoint, upDateScore);

        DataManage.Manage.initForeverTable();

        #region 登陆SDK
        // The rest of setup continues in onLoginSuccess, passed here as the success callback.
        // onLoginChange is passed for account switches.
        NativeConnect.Connect.callLogin(string.Empty, onLoginSuccess, onLoginChange);
        #endregion
        #region 国际化
        // Applied before login finishes; onLoginSuccess later overrides it with the user's stored
        // language.
        SetLanguageStart();
        #endregion
    }
    #region 切账号回调
    /// <summary>
    /// On an account switch, windows are reset and the whole post-login setup reruns for the new
    /// account.
    /// </summary>
    void onLoginChange(string info)
    {
        WindowManage.Manage.resetWindow();
        onLoginSuccess(string.Empty);
    }
    #endregion
    #region 登陆成功回调
    void onLoginSuccess(string callBack)
    {
        // Everything below waits for the user init callback, since it reads first-login flags,
        // language and package time from the user data.
        OS_User.Mange.init(() =>
        {
            #region 上报角色信息
            // Reports the SDK open id, falling back to the device code when the SDK gives none.
            var roleId = string.IsNullOrEmpty(NativeConnect.Connect.SDKOpenId) ? NativeConnect.Connect.DeviceCode : NativeConnect.Connect.SDKOpenId;

            NativeConnect.Connect.callReportRoleInfo(roleId);
            #endregion
            #region 动态改变国家语言
            // The user's stored language wins over the system-based choice made at start. An empty
            // value falls back to CN.
            if (string.IsNullOrEmpty(OS_User.Mange.UserLanguage))
            {
                setLanguage("CN");
            }
            else
            {
                setLanguage(OS_User.Mange.UserLanguage);
            }
            #endregion
            if (!OS_User.Mange.isFirstLogin)
            {
                hallManage.resetHall();
            }

            #region 开始初始化球球
            ballManage.init();
            #endregion
            #region 设置大礼包时间
            // Only when no package time is stored yet does the gift package timer start from row 1
            // of PackageData; the game-open analytics event is sent only in that case too.
            if (string.IsNullOrEmpty(OS_User.Mange.PackageTime))
            {
                PackageData packageData = DataManage.Manage.getTable<PackageData>().getData(1);
                OS_User.Mange.setPackageTime(packageData.waitTime);
                GA_Ctrl.OpenGame();
            }
            #endregion
            #region 判断是否为隔日登陆
            OS_User.Mange.checkLoginDay();
            #endregion

            #region 初始化金币管理器
            OS_GemManage.Instance.init();
            #endregion


            // Start point of the time reported by GA_Ctrl.PlayFirstHomeScreen when the first arena
            // is entered.
            firstStarGame = Time.realtimeSinceStartup;
            // A first-time user skips the hall and goes straight into stage mode. Others land in
            // the hall, and ContinuousOnline is scheduled 300 seconds later.
            if (OS_User.Mange.isFirstLogin)
            {
                OS_ArenaManage.Manage.setArenaType(ArenaType.StageMode);
                ArenaInit(null);
            }
            else
            {
                #region 初始化游戏状态
                CurrentGameState = GameState.InHall;
                #endregion

                Invoke("ContinuousOnline", 300);
            }
        });
    }

    void ContinuousOnline()
    {
    }
    #endregion
    #region 竞技场初始化
    /// <summary>
    /// Entry point of a round, reached at first login and through GameEnterArena after a promotion.
    /// It resets the arena and stamps the start time used for the round length in onClearing. It
    /// then starts the ball's free fall; play begins only when PlayFreeFallEnd arrives. GameNum is
    /// still 0 until the first onClearing, so the first-entry analytics fire only for the first
    /// round.
    /// </summary>
    void ArenaInit(object obj)
    {
        OS_ArenaManage.Manage.reset();
        enterArenaTime = Time.realtimeSinceStartup;

        battleManage.init();
        ballManage.doFreeFall();
        OS_GemManage.Instance.setGemActive(false);
        WindowManage.Manage.clearPreviousLayer();
        if (OS_User.Mange.GameNum == 0)
        {
            GA_Ctrl.PlayFirstHomeScreen(Time.realtimeSinceStartup - firstStarGame);
            GA_Ctrl.EnterGame();
        }
    }
    #endregion
    #region 下降结束
    /// <summary>
    /// Records the landing height, prebuilds checkpoints, then switches to InGame, which resets the
    /// ball and enables rotation.
    /// </summary>
    void onPlayFreeFallEnd(object obj)
    {
        ballFallingPosY = ballManage.transform.position.y;
        StartCoroutine(startCreate());
        CurrentGameState = GameState.InGame;
        AdMgr.Instance.ShowBannerAd();
    }

    IEnumerator startCreate()
    {
        // Raises CreateCheckPoint five times, one per physics step, rather than all in one frame.
        for (int i = 0; i < 5; i++)
        {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.CreateCheckPoint);
            yield return new WaitForFixedUpdate();
        }
    }
    #endregion
    #region 经过障碍
    /// <summary>
    /// Called with the multiplier for a passed checkpoint; values of 0 or less change nothing.
    /// SinglePassMaxNum keeps the largest multiplier seen. With a multiplier of 4 and a fraction of
    /// 10, the score rises by 40 and gemCount by 2. A multiplier of 1 or 2 gives score but no gems.
    /// </summary>
    void upDateScore(object obj)
    {
        int multiple = (int)obj;
        if (multiple > 0)
        {
            OS_User.Mange.ThroughObstacles++;
            if (OS_User.Mange.SinglePassMaxNum < multiple)
            {
                OS_User.Mange.SinglePassMaxNum = multiple;
            }
            int score = multiple * OS_ArenaManage.Manage.fraction;
            PlayScore += score;
            if (multiple > 2)
            {
                gemCount += multiple - 2;
            }
            SingleClass<OS_AffieManage>.Interface.showAffie(score, multiple);
        }
    }

    #endregion
    #region 游戏暂停
    /// <summary>
    /// Pauses through the state machine (rotation off, mask shown). Unlike onGameStop, it leaves
    /// Time.timeScale alone.
    /// </summary>
    public void doGameStop()
    {
        CurrentGameState = GameState.Stop;
    }
    #endregion
    #region 游戏结束
    /// <summary>
    /// A death always stops play and hides the main battle UI. With revives left, the revive offer
    /// is shown. With none left, GameClearing is raised, which reaches gameOver and then
    /// onClearing.
    /// </summary>
    void onPlayerDie(object obj)
    {
        CurrentGameState = GameState.Stop;
        battleManage.hideMain();
        if (riseAgainCount >= maxRiseAgainCount)
        {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing);
        }
        else
        {
            battleManage.doRiseAgain();
        }
    }

    /// <summary>
    /// Reached when a revive goes ahead. The arena rewinds, the ball is placed at x 0.6 on the
    /// continue height, and play resumes. Both the round counter and the user's lifetime revive
    /// count grow. The reward video plays right after the revive that uses up the allowance.
    /// </summary>
    void gameToContinue(object obj)
    {
        OS_ArenaManage.Manage.onContinue();
        ballManage.transform.position = new Vector3(0.6f, OS_ArenaManage.Manage.getContinuePoint, 0f);
        CurrentGameState = GameState.InGame;
        OS_User.Mange.RiseAgainCount++;
        OS_User.Mange._gameIntervalNum = 0;
        riseAgainCount++;
        if (riseAgainCount >= maxRiseAgainCount)
        {
            AdMgr.Instance.ShowRewardVideoAd(AD_TYPE.Game_Revive, null);
        }
    }

    void gameOver(object obj)
    {
        CurrentGameState = GameState.GameOver;
    }
    /// <summary>
    /// Settles a round. The counters rise first, so GameNum is 1 inside the first settlement and
    /// the first-game analytics branch below is taken once. Only the current mode's best score can
    /// be updated. Gems collected during the round are credited in one step. Round state is reset
    /// at the end, after the result window has been requested.
    /// </summary>
    void onClearing()
    {
        OS_User.Mange.GameNum++;
        OS_User.Mange.Task_GameNum++;
        OS_User.Mange._gameIntervalNum++;

        bool isBreakARecord = false;

        string modelName = string.Empty;
        int gameCountNum = 0;
        #region 判断历史记录
        if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode))
        {
            if (PlayScore > OS_User.Mange.StageMaxScore)
            {
                OS_User.Mange.StageMaxScore = PlayScore;
                isBreakARecord = true;
            }
            OS_User.Mange.GameNum_Level++;

            modelName = "Level mode";
            gameCountNum = OS_User.Mange.GameNum_Level;
            GA_Ctrl.Level(OS_User.Mange._arenaLevel, false);
        }
        else
        {
            if (PlayScore > OS_User.Mange.EndlessScore)
            {
                OS_User.Mange.EndlessScore = PlayScore;
                isBreakARecord = true;
                OS_User.Mange.RefreshRecord++;
            }
            OS_User.Mange.GameNum_Less++;

            modelName = "Endless mode";
            gameCountNum = OS_User.Mange.GameNum_Less;
        }
        #endregion
        OS_GemManage.Instance.onGemChange(gemCount);
        #region 游戏时长
        // Real seconds since ArenaInit, scaled by 0.6 and rounded up: a 10.5 second round reports
        // 7.
        int gameTime = Mathf.CeilToInt((Time.realtimeSinceStartup - enterArenaTime) * 0.6f);
        if (OS_User.Mange.GameNum == 1)
        {
            GA_Ctrl.FirstGamePlayNumber(gameTime);
        }
        else
        {
            GA_Ctrl.EndlessLevelPlayTimeORHitScore(gameTime, PlayScore);
        }
        #endregion
        // Copied before gemCount is reset below, because the turntable path hands it to a later
        // callback.
        int getArenaGem = gemCount;
        #region 判断转盘
        // In endless mode the turntable is offered in three cases, checked in this order: the
        // day's first death, the day's first beat of the previous score, or any score above 1000.
        // Because of the order, one round uses at most one daily flag.
        if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.EndlessMode))
        {
            bool isTurntable = false;
            if (OS_User.Mange.firstDieForEveryDay)
            {
                OS_User.Mange.firstDieForEveryDay = false;
                isTurntable = true;
            }
            else if (PlayScore > OS_User.Mange.PreviousRecord && OS_User.Mange.refreshRecordForEveryDay)
            {
                OS_User.Mange.refreshRecordForEveryDay = false;
                isTurntable = true;
            }
            else if (PlayScore > 1000)
            {
                isTurntable = true;
            }

            if (isTurntable)
            {
                // Captured so the result shown does not depend on PlayScore, which is reset to 0
                // below.
                int score = PlayScore;
                WindowManage.Manage.createWindow<OS_Turntable>(WindowID.OS_Turntable, (turntable) =>
                {
                    turntable.showTurntable((ad) =>
                    {
                        showClearing(isBreakARecord, score, getArenaGem);
                    });
                });
            }
            else
            {
                showClearing(isBreakARecord, PlayScore, getArenaGem);
            }
            // Stored after the comparison above, so the next round compares against this round's
            // score, not the best one.
            OS_User.Mange.PreviousRecord = PlayScore;
        }
        else
        {
            showClearing(isBreakARecord, PlayScore, getArenaGem);
        }
        #endregion

        #region 清空信息
        PlayScore = 0;//重新计算分数
        gemCount = 0;//重置金币
        riseAgainCount = 0;
        #endregion
        #region GA结算
        GA_Ctrl.click_Mode(OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode) ?
                   "Stage" : "Endless");
        GA_Ctrl.PlayerCount(modelName, gameCountNum);
        #endregion
    }

    void showClearing(bool isBreakARecord, int score, int gemNum)
    {
        WindowManage.Manage.createWindow<OS_ClearingUI>(WindowID.OS_ClearingUI, (clearingUI) =>
        {
            clearingUI.show(isBreakARecord, score, gemNum);//把结果传入结算界面
        });
    }

    /// <summary>
    /// Pauses play and shows the promotion window for the level just completed, with
    /// showPromotedAward handed to it as the callback. Afterwards the stored arena level rises by
    /// one and is passed to the arena.
    /// </summary>
    void onArenaBePromoted(object obj)
    {
        AdMgr.Instance.ShowInterAd(AD_TYPE.Game_Promoted);
        SoundManager.Manage.playEffectById(SoundClip.Promoted);
        CurrentGameState = GameState.Stop;
        WindowManage.Manage.createWindow<OS_PromotedUI>(WindowID.OS_PromotedUI, (promotedUI) =>
        {
            promotedUI.showPromoted(OS_User.Mange._arenaLevel, showPromotedAward);
        });
        GA_Ctrl.Level(OS_User.Mange._arenaLevel, true);
        OS_User.Mange._arenaLevel++;
        OS_ArenaManage.Manage.setArenaLeve(OS_User.Mange._arenaLevel);
    }


    /// <summary>
    /// When the drop table has a row for the level, that shop item's skin is granted and the unlock
    /// window is shown; otherwise the turntable is shown. Either path ends by raising
    /// GameEnterArena, which starts the next round through ArenaInit. isPromoted stays true until
    /// InGame clears it.
    /// </summary>
    void showPromotedAward(int level)
    {
        isPromoted = true;
        bool passIsShowAd = true;
        if (checkpointDropDic.ContainsKey(level))
        {
            ShopData shopData = DataManage.Manage.getTable<ShopData>().getData(checkpointDropDic[level].productid);
            OS_User.Mange.addSkin(shopData.resource);
            WindowManage.Manage.createWindow<OS_SkinUnlockUI>(WindowID.OS_SkinUnlockUI, (skinUnlockUI) =>
            {
                skinUnlockUI.show(shopData.resource, checkpointDropDic[level].localization, (skinid) =>
                {
                    if (passIsShowAd)
                    {
                        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena);
                    }
                    else
                    {
                        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena);
                    }
                });
            });
        }
        else
        {
            WindowManage.Manage.createWindow<OS_Turntable>(WindowID.OS_Turntable, (turntableUI) =>
            {
                turntableUI.showTurntable((showInterAd) =>
                {
                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena);
                });
            });
        }
    }
    #endregion

    #region 返回大厅
    /// <summary>
    /// Closes windows from earlier layers before the InHall branch rebuilds the hall.
    /// </summary>
    void onReturnToTheHall(object obj)
    {
        WindowManage.Manage.clearPreviousLayer();
        CurrentGameState = GameState.InHall;
    }

    #endregion
    #region 游戏减速
    /// <summary>
    /// WaitForSeconds runs on scaled time, and its argument is read after the scale change. That
    /// gives 0.8 × 0.01 = 0.008 scaled seconds, which lasts about 0.8 real seconds at a scale of
    /// 0.01.
    /// </summary>
    IEnumerator setingGameTime()
    {
        Time.timeScale = 0.01f;
        yield return new WaitForSeconds(0.8f * Time.timeScale);
        Time.timeScale = 1;
    }
    #endregion

    #region 语言
    /// <summary>
    /// Applies the code to the SetLanguage component and stores it in the user data, so
    /// onLoginSuccess reapplies it on later logins.
    /// </summary>
    public void setLanguage(string _Language)
    {
        languageManage._Language = _Language;
        languageManage.ApplyLanguage();
        OS_User.Mange.UserLanguage = _Language;
    }
    /// <summary>
    /// Runs once per install, with the SetLanguage key marking it done. System languages without a
    /// case fall back to EN. Chinese and ChineseSimplified both map to CN.
    /// </summary>
    public void SetLanguageStart()
    {
        if (PlayerPrefs.HasKey("SetLanguage"))
        {
            return;
        }
        PlayerPrefs.SetString("SetLanguage", "true");
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
                Debug.LogError("当前语言CN");
                setLanguage("CN");
                break;
            case SystemLanguage.English:
                Debug.LogError("当前语言EN");
                setLanguage("EN");
                break;
            case SystemLanguage.French:
                Debug.LogError("当前语言FR");
                setLanguage("FR");
                break;
            case SystemLanguage.German:
                Debug.LogError("当前语言DE");
                setLanguage("DE");
                break;
            case SystemLanguage.Japanese:
                Debug.LogError("当前语言JP");
                setLanguage("JP");
                break;
            case SystemLanguage.Korean:
                Debug.LogError("当前语言KO");
                setLanguage("KO");
                break;
            case SystemLanguage.Russian:
                Debug.LogError("当前语言RU");
                setLanguage("RU");
                break;
            case SystemLanguage.ChineseSimplified:
                Debug.LogError("当前语言CN");
                setLanguage("CN");
                break;
            case SystemLanguage.ChineseTraditional:
                Debug.LogError("当前语言TW");
                setLanguage("TW");
                break;
            case SystemLanguage.Swedish:
                Debug.LogError("当前语言SV");
                setLanguage("SV");
                break;
            case SystemLanguage.Portuguese:
                Debug.LogError("当前语言PT");
                setLanguage("PT");
                break;
            case SystemLanguage.Spanish:
                Debug.LogError("当前语言ES");
                setLanguage("ES");
                break;
            case SystemLanguage.Thai:
                Debug.LogError("当前语言TH");
                setLanguage("TH");
                break;
            default:
                Debug.LogError("当前默认语言EN");
                setLanguage("EN");
                break;
        }
    }
    #endregion


    #region 退出游戏
    public void onQuitGame(string param)
    {
        OS_User.Mange.saveData();
        Application.Quit();
    }

    /// <summary>
    /// Saves whenever the app loses focus. An exception from saving is caught and logged rather
    /// than thrown out of the callback.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            try
            {
                OS_User.Mange.saveData();
            }
            catch (Exception e)
            {
                Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!" + e.Message);
            }
        }
    }
    private void OnDestroy()
    {
        OS_User.Mange.saveData();
        Debug.Log("游戏强制终止");
    }
    #endregion
    #region 暂停功能和恢复功能
    bool _isStop = false;

    /// <summary>
    /// The setter is private, so only onGameStop and onGameGoOn change it, and each change is
    /// passed to the battle UI.
    /// </summary>
    public bool isStop
    {
        get
        {
            return this._isStop;
        }
        private set
        {
            this._isStop = value;
            battleManage.changeGmaeState(this._isStop);
        }
    }

    /// <summary>
    /// Freezes time only from InGame and only when not already stopped, so repeated calls show the
    /// pause ad once per pause. CurrentGameState stays InGame.
    /// </summary>
    public void onGameStop()
    {
        if (!isStop)
        {
            if (CurrentGameState.Equals(GameState.InGame))
            {
                Time.timeScale = 0;
                isStop = true;
                AdMgr.Instance.ShowInterAd(AD_TYPE.Game_Pause);
            }
        }
    }

    /// <summary>
    /// Resumes without checks, restoring a time scale of 1 even if nothing was stopped.
    /// </summary>
    public void onGameGoOn()
    {
        Time.timeScale = 1;
        isStop = false;
    }
    #endregion
}
