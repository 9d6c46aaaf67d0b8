/*
 * Shows the reward panel for a finished task and pays out its gems. showTaskAward fills the texts
 * and opens the panel, and Update then fills the progress bar and spins the glow. Back pays the
 * award as it stands. Double plays a rewarded video; on success it doubles the award, pulses the
 * number and pays when the pulse ends, and on failure it takes the back path. Paying hands the
 * gems to OS_GemManage, plays the closing animation and returns to the previous window layer.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class OS_TaskAwardUI : GameWindow
{
    private Animation anim;
    private Text award;
    private Text taskValue;
    private GameObject mask;
    private Transform guangTm;
    private Localize describe;
    private Image bar;
    private GameObject doubleObj;

    private int awardNum;
    private bool _doChangeScale;
    /// <summary>
    /// Setting true starts the grow phase; setting false clears both phases, so the pulse in Update
    /// stops with any leftover scale kept.
    /// </summary>
    private bool doChangeScale
    {
        get { return _doChangeScale; }
        set
        {
            _doChangeScale = value;
            if (_doChangeScale)
                largenState = true;
            else
            {
                largenState = false;
                diminishState = false;
            }
        }
    }
    private bool largenState;
    private bool diminishState;
    /// <summary>
    /// Current scale of the award number; it returns to 1 when a pulse finishes.
    /// </summary>
    private float scale = 1;

    public override void init()
    {
        anim = transform.GetComponent<Animation>();
        award = transform.Find("Award/Text").GetComponent<Text>();
        taskValue = transform.Find("Task/Image/Text").GetComponent<Text>();
        mask = transform.Find("Mask").gameObject;
        guangTm = transform.Find("guang");
        describe = transform.Find("Task/describe").GetComponent<Localize>();
        bar = transform.Find("Task/Image").GetComponent<Image>();
        doubleObj = transform.Find("DoubleBtn/DoubleObj").gameObject;

        var doubleBtn = doubleObj.GetComponent<Button>();
        // The double button appears only when the task reward ad is enabled, and showTaskAward
        // checks this again each time the panel opens.
        doubleBtn.gameObject.SetActive(AdMgr.Instance.isEnabledAd(AD_TYPE.Reward_Task));
        doubleBtn.onClick.AddListener(btnCallBack_Double);

        var back = transform.Find("BackBtn").GetComponent<Button>();
        back.onClick.AddListener(btnCallBack_Back);

    }
    public void showTaskAward(int param, int awardNum, string describeStr)
    {
        this.awardNum = awardNum;
        // Both placeholders take argument 0, so param 5 shows as "5/5".
        taskValue.text = string.Format("{0:D}/{0:D}", param);
        award.text = awardNum + string.Empty;
        // The bar restarts empty and Update fills it by deltaTime, so it is full after about one
        // second.
        bar.fillAmount = 0;
        describe.SetTerm(describeStr);
        doubleObj.SetActive(AdMgr.Instance.isEnabledAd(AD_TYPE.Reward_Task));
        mask.SetActive(false);
        gameObject.SetActive(true);
    }
    /* 双倍 */
    public void btnCallBack_Double()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        // The award is not paid here; onResulit_Double pays it once the ad reports a result.
        AdMgr.Instance.ShowRewardVideoAd(AD_TYPE.Reward_Task, onResulit_Double);
        GA_Ctrl.Task_VideoWatchClick();
        mask.SetActive(true);
    }
    private void onResulit_Double(bool resulit)
    {
        if (resulit)
        {
            GA_Ctrl.RewardCount("TaskVideoWatch");
            // Pays double, for example 30 becomes 60, and the scale pulse in Update calls
            // closeTaskAward when it ends.
            awardNum = 2 * awardNum;
            award.text = awardNum + string.Empty;
            doChangeScale = true;
        }
        else
        {
            btnCallBack_Back();
            NativeConnect.Connect.showToast("暂时无广告");
        }
    }
    /* 返回 */
    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        mask.SetActive(true);
        closeTaskAward();
    }
    private void closeTaskAward()
    {
        // The award is handed over before the animation, so it uses whatever awardNum holds at
        // that moment, doubled or not.
        OS_GemManage.Instance.onGemChange(awardNum, new Vector2(-55, 60f));
        // The window layer returns and the panel hides only after the finish animation completes.
        playFinishAnimation(anim, "TaskAward", delegate ()
        {
            WindowManage.Manage.onReturnToThePreviousLayer();
            this.gameObject.SetActive(false);
        });
    }

    void Update()
    {
        // Turns the glow by the negated forward vector once each frame.
        guangTm.Rotate(-guangTm.forward);

        if (bar.fillAmount < 1)
            bar.fillAmount += Time.deltaTime;

        // Pulse at 2 units per second: the scale goes from 1 past 1.5 in about 0.25 s, then back
        // down to 1 in about 0.25 s, and only then does the panel pay and close.
        if (doChangeScale)
        {
            if (largenState)
            {
                scale += Time.deltaTime * 2;
                if (scale > 1.5f)
                {
                    largenState = false;
                    diminishState = true;
                }
            }
            if (diminishState)
            {
                scale -= Time.deltaTime * 2;
                if (scale <= 1f)
                {
                    doChangeScale = false;
                    scale = 1;
                    closeTaskAward();
                }
            }

            award.transform.localScale = Vector3.one * scale;
        }
    }
}
