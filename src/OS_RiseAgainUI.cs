using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Revive offer after a death: continue puts the ball back, give up settles the round.
/// </summary>
public class OS_RiseAgainUI : GameWindow
{
    private Text progress;

    public override void init()
    {
        progress = transform.Find("Progress").GetComponent<Text>();

        var continueBtn = transform.Find("ContinueBtn").GetComponent<Button>();
        continueBtn.onClick.AddListener(btnCallBack_Continue);
        var giveUpBtn = transform.Find("GiveUpBtn").GetComponent<Button>();
        giveUpBtn.onClick.AddListener(btnCallBack_GiveUp);
    }

    /// <summary>
    /// progressValue is the bar's fill, shown as a percentage: 0.5 reads "50%".
    /// </summary>
    public void show(float progressValue)
    {
        progress.text = (int)(progressValue * 100) + "%";
        gameObject.SetActive(true);
    }
    /* 继续 */
    void btnCallBack_Continue()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        GA_Ctrl.Fuhuo_ContinueClick();
        gameObject.SetActive(false);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameContinue);
    }
    /* 放弃 */
    void btnCallBack_GiveUp()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        gameObject.SetActive(false);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing);
    }
}
