/*
 * show keeps the skin id and callback and sets the name label through Localize.SetTerm. Either
 * button hides the window and then invokes the callback with that id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// A skin dropped by a stage. Use puts it on the ball; either button then calls back with the skin.
/// </summary>
public class OS_SkinUnlockUI : GameWindow
{
    private Localize skinName;
    private int skinId;
    private Action<int> actionCallBack;

    public override void init()
    {
        skinName = transform.Find("Name").GetComponent<Localize>();

        var useBtn = transform.Find("UseBtn").GetComponent<Button>();
        useBtn.onClick.AddListener(btnCallBack_Use);
        var closeBtn = transform.Find("CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(btnCallBack_Close);
    }

    public void show(int skinId, string localization, Action<int> actionCallBack)
    {
        this.skinId = skinId;
        this.actionCallBack = actionCallBack;
        skinName.SetTerm(localization);
        gameObject.SetActive(true);
    }
    /* 使用 */
    void btnCallBack_Use()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        GA_Ctrl.click_SkinUse(skinId + string.Empty);
        // Use writes the skin into the profile and raises PlayChangeSkin with the id before
        // closing, so the callback runs after the change has been announced.
        OS_User.Mange._useSkin = skinId;
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayChangeSkin, skinId);
        closeSkinUnlock();
    }
    /* 关闭 */
    void btnCallBack_Close()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        closeSkinUnlock();
    }

    void closeSkinUnlock()
    {
        gameObject.SetActive(false);
        if (actionCallBack != null)
        {
            // Use and Close both end here, so each button press fires the callback once, whichever
            // button was chosen.
            actionCallBack(skinId);
        }
    }
}
