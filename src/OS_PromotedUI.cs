/*
 * showPromoted stores the level and the callback. When Next is pressed, the window hides and then
 * hands that level to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stage clear screen. Next hands the cleared level on to the caller.
/// </summary>
public class OS_PromotedUI : GameWindow
{
    private Text level;
    private int promotedLevel;
    private Action<int> actionCallBack;

    public override void init()
    {
        level = transform.Find("Level").GetComponent<Text>();

        var nextBtn = transform.Find("NextBtn").GetComponent<Button>();
        nextBtn.onClick.AddListener(btnCallBack_Next);
    }

    public void showPromoted(int level, Action<int> actionCallBack)
    {
        promotedLevel = level;
        // Each show replaces the stored callback, so only the latest caller is notified; with a
        // null callback, Next just closes the window.
        this.actionCallBack = actionCallBack;
        this.level.text = level + string.Empty;
        gameObject.SetActive(true);
    }
    /* 下一关 */
    void btnCallBack_Next()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        gameObject.SetActive(false);
        if (actionCallBack != null)
        {
            actionCallBack(promotedLevel);
        }
    }
}
