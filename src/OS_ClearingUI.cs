/*
 * Builds the result window once from its named children and wires two buttons. Each button plays
 * the click sound, hides the window and raises an event through EventManage: ReturnToTheHall for
 * home, GameEnterArena for replay. show fills the texts before making the window visible.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen of a round: score, gems collected and whether the record fell.
/// </summary>
public class OS_ClearingUI : GameWindow
{
    private GameObject record;
    private Text score;
    private Text gem;

    public override void init()
    {
        record = transform.Find("Record").gameObject;
        score = transform.Find("Score").GetComponent<Text>();
        gem = transform.Find("Gem").GetComponent<Text>();

        var homeBtn = transform.Find("HomeBtn").GetComponent<Button>();
        homeBtn.onClick.AddListener(btnCallBack_Home);
        var replayBtn = transform.Find("ReplayBtn").GetComponent<Button>();
        replayBtn.onClick.AddListener(btnCallBack_Replay);
    }

    public void show(bool isBreakARecord, int scoreNum, int gemNum)
    {
        // The record badge is set on every show, so a badge from an earlier round does not linger.
        record.SetActive(isBreakARecord);
        score.text = scoreNum + string.Empty;
        // The gem count gets a leading plus sign, so 12 reads "+12".
        gem.text = "+" + gemNum;
        gameObject.SetActive(true);
    }
    /* 返回大厅 */
    void btnCallBack_Home()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        GA_Ctrl.JieSuan_GoHomeClick();
        gameObject.SetActive(false);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.ReturnToTheHall);
    }
    /* 再来一次 */
    void btnCallBack_Replay()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        GA_Ctrl.JieSuan_RestarClick();
        gameObject.SetActive(false);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena);
    }
}
