/*
 * Drives the in-game HUD: score, best score, level number, a shared progress/energy bar, the pause
 * button, the dimming mask and the guidance hint. Awake caches the child widgets and subscribes to
 * score, energy and checkpoint events. init must run each round to pick the layout for the current
 * arena mode. In stage mode the bar counts checkpoints; in endless mode it shows energy.
 */
using UnityEngine;
using UnityEngine.UI;

public class OS_BattleUIManage : MonoBehaviour
{
    private Transform mainUI;

    private Text currentScore;
    private Text bestScore;
    private Image bar;

    private Text currentLevel;

    private Image mask;
    private Transform guidance;

    private Transform levelObj;
    private GameObject energyObj;
    private RectTransform content;

    void Awake()
    {

        mainUI = transform.Find("Main");

        // Every other widget is found under this content node, which full-screen adaptation shifts
        // as a whole.
        content = transform.Find("Main/Content") as RectTransform;

        currentScore = content.Find("CurrentScore").GetComponent<Text>();
        bestScore = content.Find("BestScore/Text").GetComponent<Text>();
        bar = content.Find("Progressbar/bar").GetComponent<Image>();

        currentLevel = content.Find("Level/Text").GetComponent<Text>();

        mask = transform.GetComponent<Image>();
        guidance = transform.Find("Main/Guidance");
        levelObj = content.Find("Level");
        energyObj = content.Find("Energy").gameObject;

        var btn_stop = content.Find("StopBtn").GetComponent<Button>();
        // The pause button toggles, by asking the game manager whether it is stopped now.
        btn_stop.onClick.AddListener(btnCallBack_Stop);

        stopText = btn_stop.transform.GetComponentInChildren<Text>();

        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayScoreChange, upDateScore);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayEnergyChange, upDateEnergy);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.ThroughCheckPoint, upDateProgress);

        if (BaseManage<FullScreenAdaptation>.Manage.isFullScreen)
        {
            onFullScreenAdapatation();
        }
    }
    private void btnCallBack_Stop()
    {
        if (SingleClass<OS_GameManage>.Interface.isStop)
        {
            SingleClass<OS_GameManage>.Interface.onGameGoOn();
        }
        else
        {
            SingleClass<OS_GameManage>.Interface.onGameStop();
        }
    }


    private Text stopText;
    /// <summary>
    /// Sets the pause button label: one text while stopped, the other while running.
    /// </summary>
    public void changeGmaeState(bool isStop)
    {
        if (isStop)
        {
            stopText.text = "继续";
        }
        else
        {
            stopText.text = "暂停";
        }
    }


    private void onFullScreenAdapatation()
    {
        var pos = content.anchoredPosition;
        // Full-screen layouts move the whole content block 50 units down.
        pos.y -= 50;
        content.anchoredPosition = pos;
    }



    public void init()
    {
        gameObject.SetActive(true);
        mainUI.gameObject.SetActive(true);

        // The level label and energy group both start hidden, and the mode check below turns on
        // the one it needs.
        levelObj.gameObject.SetActive(false);
        energyObj.SetActive(false);
        bar.fillAmount = 0;

        if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode))
        {
            levelObj.gameObject.SetActive(true);
            currentLevel.text = OS_User.Mange._arenaLevel + string.Empty;
            bestScore.text = OS_User.Mange.StageMaxScore + string.Empty;

            // Resumes from the tier passed on from the previous stage; the call below adds one, so
            // tier 2 with ToPoint 10 shows a 0.3 fill.
            barValue = OS_ArenaManage.Manage.CurrentTier; // 根据上一关卡传过来的进度来设置
            upDateProgress(null);
        }
        else
        {
            energyObj.SetActive(true);
            bestScore.text = OS_User.Mange.EndlessScore + string.Empty;
        }
        showMask(false);
    }
    /// <summary>
    /// Checkpoints counted this stage, starting from the carried-over tier.
    /// </summary>
    float barValue;
    private void upDateScore(object obj)
    {
        currentScore.text = obj.ToString();
    }
    private void upDateProgress(object obj)
    {
        if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode))
        {
            // Each checkpoint adds one step, and the fill is clamped to 1 once ToPoint is reached.
            // Outside stage mode checkpoints leave the bar alone.
            barValue++;
            bar.fillAmount = Mathf.Clamp01(barValue / OS_ArenaManage.Manage.ToPoint);

            // The guidance hint closes by itself once more than 3 checkpoints have been counted.
            if (guidance.gameObject.activeSelf && barValue > 3)
            {
                guidance.gameObject.SetActive(false);
            }
        }
    }
    private void upDateEnergy(object obj)
    {
        // The payload must be a boxed float fraction, such as energy / 20 from the ball.
        bar.fillAmount = (float)obj;
    }

    public void doRiseAgain()
    {
        // UI管理对话框
        WindowManage.Manage.createWindow<OS_RiseAgainUI>(WindowID.OS_RiseAgainUI, riseAgainUI => {
            // The revive window receives the bar's current fill, whether that is stage progress or
            // energy.
            riseAgainUI.show(bar.fillAmount);
        });
    }

    public void showMask(bool isShow)
    {
        if (isShow)
        {
            // A black overlay at alpha 110/255, about 0.43, while shown; fully transparent
            // otherwise.
            mask.color = new Color(0, 0, 0, 110f / 255);
        }
        else
        {
            mask.color = new Color(1, 1, 1, 0);
        }
    }

    public void showGuidance()
    {
        guidance.gameObject.SetActive(true);
    }
    public void hideGuidance()
    {
        guidance.gameObject.SetActive(false);
    }


    public void hideMain()
    {
        mainUI.gameObject.SetActive(false);
    }
    public void showMain()
    {
        mainUI.gameObject.SetActive(true);
    }
}
