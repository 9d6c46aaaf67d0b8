/*
 * Runs the gem wheel bonus: eight slots, each with a random gem count, spin to one randomly chosen
 * slot. showTurntable fills the slots, resets the rotation, picks the result and shows the window;
 * after a 0.5 s real-time delay FixedUpdate turns the content until it reaches the target angle.
 * Once the spin ends, the buttons and the slot highlight appear. Next pays the slot's gems. Reward
 * plays a rewarded video; on success it triples the slot, pulses its number and then pays, and on
 * failure it pays the untripled amount. Paying gives the gems to OS_GemManage and, when that
 * playback ends, calls the caller's callback and hides the window.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class OS_Turntable : GameWindow
{
    /// <summary>
    /// One wheel slot, holding its text, highlight object, rotation set at creation and the gem
    /// count rolled for the current spin.
    /// </summary>
    private class TurntableItem
    {
        private GameObject pitchOn;
        private Transform _numTm;
        public Transform numTm
        {
            get
            {
                if (_numTm == null)
                    _numTm = gemText.transform;
                return _numTm;
            }
        }

        private Text gemText;
        private int _gemNum;
        public int gemNum
        {
            get { return _gemNum; }
        }
        private float _localEulerAnglesZ;
        public float localEulerAnglesZ
        {
            get { return _localEulerAnglesZ; }
        }

        private Color defaultColor;
        public TurntableItem(GameObject go, Color color)
        {
            gemText = go.transform.Find("Text").GetComponent<Text>();
            pitchOn = go.transform.Find("PitchOn").gameObject;
            _localEulerAnglesZ = go.transform.localEulerAngles.z;
            defaultColor = color;
        }

        public void show()
        {
            // Integer Range leaves out the upper bound, so each slot rolls 10 to 75 gems.
            _gemNum = UnityEngine.Random.Range(10, 76);
            gemText.text = _gemNum + string.Empty;
            gemText.color = defaultColor;
            numTm.localScale = Vector3.one;
            pitchOn.SetActive(false);
        }
        public void showPitchOn()
        {
            gemText.color = Color.yellow;
            pitchOn.SetActive(true);
        }
        public void changeGemNum()
        {
            // Triples the rolled count, for example 40 becomes 120.
            _gemNum *= 3;
            gemText.text = _gemNum + string.Empty;
        }
    }

    Transform content;
    GameObject btnAry;
    GameObject rewardObj;
    TurntableItem[] itemAry;

    private float nowAngle;
    private float targetAngle;
    private float speed;
    private float slow;

    private bool _isTurnEnd;
    /// <summary>
    /// Setting true highlights the slot at awardIndex, so awardIndex must already be chosen. The
    /// button row follows the flag, and the reward button depends on whether the turntable ad is
    /// enabled.
    /// </summary>
    private bool isTurnEnd
    {
        get { return _isTurnEnd; }
        set
        {
            _isTurnEnd = value;

            if (_isTurnEnd)
                itemAry[awardIndex].showPitchOn();

            btnAry.SetActive(_isTurnEnd);
            rewardObj.SetActive(AdMgr.Instance.isEnabledAd(AD_TYPE.Reward_Turntable));
        }
    }

    private int awardIndex;
    private Action<bool> actionCallBack;
    private float startTurnTime;
    private bool isPlayInterAd;
    public override void init()
    {
        content = transform.Find("Centre/Content");
        GameObject go = content.GetChild(0).gameObject;
        btnAry = transform.Find("Btns").gameObject;

        rewardObj = btnAry.transform.GetChild(0).gameObject;
        rewardObj.SetActive(AdMgr.Instance.isEnabledAd(AD_TYPE.Reward_Turntable));

        Button rewardBtn = rewardObj.GetComponent<Button>();
        rewardBtn.onClick.AddListener(btnCallBack_Reward);
        Button nextBtn = btnAry.transform.GetChild(1).GetComponent<Button>();
        nextBtn.onClick.AddListener(btnCallBack_Next);

        // Slot 0 is the template already in Content and slots 1 to 7 are its clones, each turned
        // by 45 degrees per index to fill the whole circle.
        itemAry = new TurntableItem[8];
        for (int i = 0; i < itemAry.Length; i++)
        {
            GameObject go2 = null;
            if (i == 0)
                go2 = go;
            else
            {
                go2 = Instantiate(go);
                go2.transform.SetParent(content, false);
            }

            Vector3 vec = go2.transform.localEulerAngles;
            vec.z = 45 * i;
            go2.transform.localEulerAngles = vec;
            Color color;
            // Slots with odd index get the orange text color and even ones get white.
            if ((i + 1) % 2 == 0)
                color = new Color(1, 0.44705883f, 0);
            else
                color = Color.white;

            itemAry[i] = new TurntableItem(go2, color);
        }
    }

    void btnCallBack_Reward()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        AdMgr.Instance.ShowRewardVideoAd(AD_TYPE.Reward_Turntable, onResulit_Reward);
        GA_Ctrl.Turn_VideoWatchClick();
        /* 播放视频 */
        btnAry.SetActive(false);
    }
    private void onResulit_Reward(bool resulit)
    {
        if (resulit)
        {
            GA_Ctrl.RewardCount("TurnVideoWatch");
            itemAry[awardIndex].changeGemNum();
            StartCoroutine(doChangeSacle());
        }
        else
        {
            closeTurntable();
            NativeConnect.Connect.showToast("暂时无广告");
        }
    }
    void btnCallBack_Next()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        btnAry.SetActive(false);
        // Only Next sets this flag, so the callback receives true from this path and false from
        // the ad path.
        isPlayInterAd = true;
        closeTurntable();
    }

    private IEnumerator doChangeSacle()
    {
        // Grows the number from 0 past 1.5 at 5 per second, shrinks it to 1 at 2 per second, and
        // then pays the tripled amount.
        Transform tm = itemAry[awardIndex].numTm;
        float sacle = 0;
        while (sacle < 1.5F)
        {
            sacle += Time.deltaTime * 5;
            tm.localScale = Vector3.one * sacle;
            yield return new WaitForEndOfFrame();
        }

        while (sacle > 1F)
        {
            sacle -= Time.deltaTime * 2;
            tm.localScale = Vector3.one * sacle;
            yield return new WaitForEndOfFrame();
        }
        tm.localScale = Vector3.one;
        closeTurntable();
    }

    private void closeTurntable()
    {
        // Uses the slot's gemNum at the time of the call, so the reward path pays the tripled
        // amount and a failed ad pays the rolled one.
        OS_GemManage.Instance.onGemChange(itemAry[awardIndex].gemNum, new Vector2(0, 250f));
        OS_GemManage.Instance.addPlayEndEvent(delegate ()
        {
            if (actionCallBack != null)
                actionCallBack(isPlayInterAd);
            this.gameObject.SetActive(false);
        });
    }

    public void showTurntable(Action<bool> actionCallBack)
    {
        for (int i = 0; i < itemAry.Length; i++)
            itemAry[i].show();

        nowAngle = 0;
        content.localEulerAngles = new Vector3(0, 0, nowAngle);
        // The flag is cleared before doTurn picks a new index, so the setter does not highlight a
        // slot here.
        isTurnEnd = false;
        this.actionCallBack = actionCallBack;
        doTurn();

        OS_GemManage.Instance.setGemActive(true);
        isPlayInterAd = false;
        gameObject.SetActive(true);
    }

    private void doTurn()
    {
        // Example: index 3 sits at 135 degrees, so the target is -720 - 135 = -855 and braking
        // starts at -495. Turning the content by that much brings the chosen slot back to the
        // angle slot 0 started at.
        awardIndex = UnityEngine.Random.Range(0, itemAry.Length);
        nowAngle = content.localEulerAngles.z;
        speed = 0;
        int n = 2;
        targetAngle = n * -360;
        targetAngle -= itemAry[awardIndex].localEulerAnglesZ;
        slow = targetAngle + 360;

        // The spin waits 0.5 s of real time after opening, measured with realtimeSinceStartup.
        startTurnTime = Time.realtimeSinceStartup + 0.5f;
    }

    private float angle;
    void FixedUpdate()
    {
        // targetAngle is 0 or more only once a spin has finished, which stops this block until
        // doTurn runs again.
        if (targetAngle < 0 && Time.realtimeSinceStartup > startTurnTime)
        {
            nowAngle -= speed;
            // Speed rises by 0.1 degrees per fixed step up to 8.
            if (speed < 8f)
            {
                speed += 0.1f;
                speed = Mathf.Min(speed, 8);
            }
            // After the braking point, speed drops by a net 0.1 per step while still below 8, or
            // by 0.2 at 8, but never below 0.5, so the wheel keeps creeping toward the target.
            if (nowAngle <= slow)
            {
                speed -= 0.2f;
                speed = Mathf.Max(speed, 0.5f);
            }
            // Clamps any overshoot to the exact target, and zeroing targetAngle ends the spin.
            if (nowAngle <= targetAngle)
            {
                nowAngle = targetAngle;
                targetAngle = 0;
                isTurnEnd = true;
            }
            content.localEulerAngles = new Vector3(0, 0, nowAngle);
            // The turned degrees add up, and a tick sound plays each time more than 45 of them
            // pass.
            angle += speed;
            if (angle > 45)
            {
                angle = 0;
                SoundManager.Manage.playEffectById(SoundClip.Turn);
            }
        }
    }
}
