/*
 * Drives the lobby panel. Awake hooks the two mode buttons, and each one sets the arena type on
 * OS_ArenaManage before raising GameEnterArena. init shows the panel, refreshes the three labels
 * from OS_User and, once enough rounds have been counted, opens the task award window through
 * WindowManage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby: the player's level and best scores, the stage and endless buttons, and the task award
/// when it is due.
/// </summary>
public class OS_HallUIManage : MonoBehaviour
{
    Text _levelText;
    /// <summary>
    /// Each label is found by child name on first read and then cached; the other two labels follow
    /// the same pattern.
    /// </summary>
    Text levelText
    {
        get
        {
            if (_levelText == null)
            {
                _levelText = transform.Find("Level").GetComponent<Text>();
            }
            return _levelText;
        }
    }

    Text _stageScoreText;
    Text stageScoreText
    {
        get
        {
            if (_stageScoreText == null)
            {
                _stageScoreText = transform.Find("StageScore").GetComponent<Text>();
            }
            return _stageScoreText;
        }
    }

    Text _endlessScoreText;
    Text endlessScoreText
    {
        get
        {
            if (_endlessScoreText == null)
            {
                _endlessScoreText = transform.Find("EndlessScore").GetComponent<Text>();
            }
            return _endlessScoreText;
        }
    }

    void Awake()
    {
        transform.Find("StageBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Stage);
        transform.Find("EndlessBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Endless);
    }

    public void init()
    {
        gameObject.SetActive(true);
        // resetHall can also be called on its own to refresh the labels without showing the panel
        // again or rechecking the task.
        resetHall();

        #region 任务奖励
        // The task is counted off when its award opens, so rounds past the target carry over.
        TaskData taskData = DataManage.Manage.getTable<TaskData>().getData(1);
        // Example: with target 5 and Task_GameNum 12, the award opens and 7 is left, so the next
        // init opens it again.
        if (OS_User.Mange.Task_GameNum >= taskData.target)
        {
            OS_User.Mange.Task_GameNum -= taskData.target;
            WindowManage.Manage.createWindow<OS_TaskAwardUI>(WindowID.OS_TaskAwardUI, (taskAwardUI) =>
            {
                taskAwardUI.showTaskAward(taskData.target, taskData.award, taskData.describe);
            });
        }
        #endregion
    }

    public void resetHall()
    {
        levelText.text = OS_User.Mange._arenaLevel + string.Empty;
        stageScoreText.text = OS_User.Mange.StageMaxScore + string.Empty;
        endlessScoreText.text = OS_User.Mange.EndlessScore + string.Empty;
    }
    /* 关卡模式 */
    void btnCallBack_Stage()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        // setArenaType runs before InvokeEvent, which calls its listeners synchronously, so they
        // already see the new mode.
        OS_ArenaManage.Manage.setArenaType(ArenaType.StageMode);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena);
    }
    /* 无尽模式 */
    void btnCallBack_Endless()
    {
        SoundManager.Manage.playEffectById(SoundClip.Button);
        OS_ArenaManage.Manage.setArenaType(ArenaType.EndlessMode);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena);
    }
}
