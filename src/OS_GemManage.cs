/*
 * Shows the player's gem total on the main canvas and animates changes to it. A lazily created
 * singleton loads its prefab from Resources, parents it under MainCanvas and initializes it. A
 * change is saved to the user data at once. For a gain, six coin sprites fly from a given point to
 * the gem label; when the first one arrives, the label counts toward the new total, after which
 * queued one-shot callbacks run.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OS_GemManage : MonoBehaviour
{
    static OS_GemManage _instance = null;
    /// <summary>
    /// The first access loads Resources/Gold/OS_GemManage, instantiates it and parents it under the
    /// object named MainCanvas, keeping its local layout. init runs on creation; later calls only
    /// refresh the text.
    /// </summary>
    public static OS_GemManage Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject instance = Resources.Load<GameObject>("Gold/OS_GemManage");
                instance = Instantiate<GameObject>(instance);
                Transform mainCanvas = GameObject.Find("MainCanvas").transform;
                instance.transform.SetParent(mainCanvas, false);
                _instance = instance.GetComponent<OS_GemManage>();
                _instance.init();
            }
            return _instance;
        }
    }
    GemEffect _gemEffect = null;
    /// <summary>
    /// Built on first use. The coins' destination is the gem label's local position at that moment,
    /// so it does not follow later moves of the label.
    /// </summary>
    GemEffect gemEffect
    {
        get
        {
            if (_gemEffect == null)
            {
                GameObject effectObj = transform.Find("Effect").gameObject;
                Vector2 targetPos = new Vector2(gem.transform.localPosition.x, gem.transform.localPosition.y);
                _gemEffect = new GemEffect(effectObj, targetPos);
            }
            return _gemEffect;
        }
    }


    GameObject gem = null;
    Text gemText = null;

    public int PlayerGem
    {
        get
        {
            return OS_User.Mange._gem;
        }
    }

    event Action onPlayEndEvent = null;

    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
        // Child lookups happen only on the first call, which is also when the label is placed at y
        // -55 on full-screen devices. Every call rewrites the text from the saved total.
        if (gem == null)
        {
            gem = transform.Find("Gem").gameObject;
            if (BaseManage<FullScreenAdaptation>.Manage.isFullScreen)
            {
                RectTransform rtm = gem.GetComponent<RectTransform>();
                Vector2 pos = rtm.anchoredPosition;
                pos.y = -55;
                rtm.anchoredPosition = pos;
            }
            gemText = transform.Find(@"Gem/Text").GetComponent<Text>();
        }
        gemText.text = PlayerGem + string.Empty;
    }

    /// <summary>
    /// Callbacks stay queued until a count-up finishes; then they all run once and are dropped.
    /// </summary>
    public void addPlayEndEvent(Action playEndCallBack)
    {
        onPlayEndEvent += playEndCallBack;
    }

    /// <summary>
    /// 金币变化
    /// </summary>
    /// <param name="changeValue">变化量</param>
    public void onGemChange(int changeValue)
    {
        // Applies the change with no animation, stopping any count-up still running. Subscribers to
        // the play-end event are not called.
        int startNum = PlayerGem;
        int targetNum = startNum + changeValue;
        OS_User.Mange.changeGem(targetNum);
        StopAllCoroutines();
        gemText.text = targetNum + string.Empty;
    }

    /// <summary>
    /// The new total is saved before any animation, so PlayerGem is already final while the label
    /// catches up. Any running count-up is stopped. For a gain, the count-up starts when the first
    /// coin reaches the label. A loss or zero change starts counting at once.
    /// </summary>
    public void onGemChange(int changeValue, Vector2 startPos)
    {
        int startNum = PlayerGem;
        int targetNum = startNum + changeValue;
        OS_User.Mange.changeGem(targetNum);

        StopAllCoroutines();
        if (changeValue > 0)
        {
            SoundManager.Manage.playEffectById(SoundClip.GemDisperse);
            playGetGemEffect(startPos, () => { StartCoroutine(doGradualChange(startNum, changeValue, targetNum)); });
        }
        else
        {
            StartCoroutine(doGradualChange(startNum, changeValue, targetNum));
        }
    }
    /// <summary>
    /// The displayed number moves at changeValue per second, so any change takes about one second.
    /// For example, from 100 with a change of 50, half a second later the label shows 125. The loop
    /// ends on the frame the value reaches or passes the target.
    /// </summary>
    IEnumerator doGradualChange(float startNum, int changeValue, int targetNum)
    {
        SoundManager.Manage.playEffectById(SoundClip.GemAdd);
        // Either +1 or -1. A change of zero counts as upward and ends at once.
        int direction = changeValue < 0 ? -1 : 1;
        while (true)
        {
            startNum += Time.deltaTime * changeValue;
            yield return new WaitForEndOfFrame();
            gemText.text = ((int)startNum) + string.Empty;
            if (direction > 0)
            {
                if (startNum >= targetNum)
                {
                    break;
                }
            }
            else
            {
                if (startNum <= targetNum)
                {
                    break;
                }
            }
        }
        // Ends on the saved total, in case a change was made while the gems were still flying.
        gemText.text = PlayerGem + string.Empty;
        // Play-end callbacks fire once here and are cleared. A count-up stopped by another change
        // skips this point, leaving them for the next count-up that finishes.
        if (onPlayEndEvent != null)
        {
            onPlayEndEvent();
            onPlayEndEvent = null;
        }
    }


    void playGetGemEffect(Vector2 startPos, Action actionCallBack)
    {
        gemEffect.show(startPos, actionCallBack);
    }

    public void setGemActive(bool isShow)
    {
        gem.SetActive(isShow);
    }

    /// <summary>
    /// A pool of six coin sprites under the Effect object. The first child is the template; the
    /// other five are clones of it.
    /// </summary>
    class GemEffect
    {
        GameObject effectObj = null;
        RectTransform gemParent = null;
        int moveCallBackCount = 0;
        Action onMoveCallBack = null;

        EffectItem[] goldAry = null;
        public GemEffect(GameObject effectObj, Vector2 targetPos)
        {
            this.effectObj = effectObj;
            gemParent = effectObj.transform.GetChild(0).GetComponent<RectTransform>();
            GameObject item = gemParent.GetChild(0).gameObject;
            item.AddComponent<EffectItem>();
            goldAry = new EffectItem[6];
            for (int i = 0; i < goldAry.Length; i++)
            {
                GameObject itemObj = null;
                EffectItem effectItem = null;
                if (i == 0)
                {
                    itemObj = item;

                }
                else
                {
                    itemObj = GameObject.Instantiate(item);
                    itemObj.transform.SetParent(gemParent, false);
                }
                effectItem = itemObj.GetComponent<EffectItem>();
                effectItem.init(i, targetPos, onMoveEndCallBack);
                goldAry[i] = effectItem;
            }
        }

        /// <summary>
        /// Restarts all six coins from startPos and expects six arrivals. The caller's callback is
        /// kept for the first arrival.
        /// </summary>
        public void show(Vector2 startPos, Action onMoveCallBack)
        {
            moveCallBackCount = goldAry.Length;
            this.onMoveCallBack = onMoveCallBack;
            for (int i = 0; i < goldAry.Length; i++)
            {
                goldAry[i].doMove(startPos);
            }
            effectObj.SetActive(true);
        }

        /// <summary>
        /// Each coin reports once when it goes Idle. The first report runs the callback and clears
        /// it; the sixth hides the effect.
        /// </summary>
        void onMoveEndCallBack()
        {
            moveCallBackCount--;
            if (onMoveCallBack != null)
            {
                onMoveCallBack();
                onMoveCallBack = null;
            }
            if (moveCallBackCount == 0)
            {
                effectObj.SetActive(false);
            }
        }

        /// <summary>
        /// Two-leg flight: first from the start point to its spot on a circle of radius 100, then
        /// from near that spot to the gem label, shrinking as it closes in.
        /// </summary>
        class EffectItem : MonoBehaviour
        {
            RectTransform _rectTm = null;
            Vector2 targetPos;
            float distance;
            float r = 100;
            Vector2 inCirclePos;
            Vector2 initPos;
            Vector2 terminationPoint;
            float moveSpeed;
            Action onMoveEndCallBack;
            float secondMoveSpeed;
            float timer;
            MoveState _moveState = MoveState.Idle;

            RectTransform rectTm
            {
                get
                {
                    if (_rectTm == null)
                    {
                        _rectTm = transform as RectTransform;
                    }
                    return _rectTm;
                }
            }
            /// <summary>
            /// Entering a state sets up its leg, and entering Idle reports to GemEffect. SecondMove
            /// starts at a random offset of -40 to 39 on each axis from the circle spot, so the
            /// coin jumps slightly before heading off.
            /// </summary>
            MoveState moveState
            {
                get
                {
                    return _moveState;
                }
                set
                {
                    switch (value)
                    {
                        case MoveState.Idle:
                            if (onMoveEndCallBack != null)
                            {
                                onMoveEndCallBack();
                            }
                            break;
                        case MoveState.FirstMove:
                            initPos = rectTm.anchoredPosition + inCirclePos;
                            setMoveData(rectTm.anchoredPosition, initPos, 2);
                            rectTm.localScale = Vector3.one;
                            break;
                        case MoveState.SecondMove:
                            targetPos = initPos + new Vector2(UnityEngine.Random.Range(-40, 40), UnityEngine.Random.Range(-40, 40));
                            setMoveData(targetPos, terminationPoint, secondMoveSpeed);
                            break;
                    }
                    _moveState = value;
                }
            }

            public void init(int index, Vector2 endPos, Action onMoveEndCallBack)
            {
                // The items sit 60 degrees apart, starting at -30. Index 2, for example, is at 90
                // degrees, straight up. Each later index also makes its second move a bit faster.
                int angle = (index * 60) - 30;
                secondMoveSpeed = (index * 0.1f) + 2;
                inCirclePos.x = r * Mathf.Cos(angle * Mathf.PI / 180);
                inCirclePos.y = r * Mathf.Sin(angle * Mathf.PI / 180);
                terminationPoint = endPos;
                this.onMoveEndCallBack = onMoveEndCallBack;
            }

            public void doMove(Vector2 startPoint)
            {
                timer = Time.realtimeSinceStartup + 1.5f;
                rectTm.anchoredPosition = startPoint;
                moveState = MoveState.FirstMove;
            }

            /// <summary>
            /// Speed is distance × playSpeed, so a leg lasts 1/playSpeed seconds. That is 0.5 s for
            /// the first leg, 0.5 s for index 0's second leg, and 0.4 s for index 5's second leg
            /// (speed 2.5).
            /// </summary>
            void setMoveData(Vector2 startPos, Vector2 endPos, float playSpeed)
            {
                rectTm.anchoredPosition = startPos;
                targetPos = endPos;
                distance = Vector2.Distance(startPos, endPos);
                moveSpeed = distance * playSpeed;
            }

            /// <summary>
            /// MoveTowards lands exactly on the target, so the equality check ends each leg, and
            /// the next leg starts on the following frame. During the second leg the scale is the
            /// fraction of distance left, not below 0.8.
            /// </summary>
            private void Update()
            {
                if (!moveState.Equals(MoveState.Idle))
                {
                    if (rectTm.anchoredPosition.Equals(targetPos))
                    {
                        if (moveState.Equals(MoveState.FirstMove))
                        {
                            moveState = MoveState.SecondMove;
                        }
                        else
                        {
                            moveState = MoveState.Idle;
                        }
                    }
                    else
                    {
                        rectTm.anchoredPosition = Vector2.MoveTowards(rectTm.anchoredPosition, targetPos, moveSpeed * Time.deltaTime);
                        if (moveState.Equals(MoveState.SecondMove))
                        {
                            float scale = Vector2.Distance(rectTm.anchoredPosition, targetPos) / distance;
                            scale = Mathf.Max(0.8f, scale);
                            rectTm.localScale = Vector3.one * scale;
                        }
                    }

                    // A coin still flying 1.5 real seconds after doMove is forced to Idle, which
                    // sends its report to GemEffect.
                    if (!moveState.Equals(MoveState.Idle) && timer < Time.realtimeSinceStartup)
                    {
                        moveState = MoveState.Idle;
                    }
                }
            }
            enum MoveState
            {
                Idle = 1,//什么都不做
                FirstMove = 2,
                SecondMove = 3
            }
        }

    }
}
