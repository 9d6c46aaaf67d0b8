using System;
using System.Collections.Generic;

public enum EventKey
{
    GameEnterArena = 1,     /* 进入竞技场 */
    GameArenaBePromoted,    /* 关卡晋级 */
    GameContinue,           /* 复活继续 */
    GameClearing,           /* 结算 */
    ReturnToTheHall,        /* 返回大厅 */
    CreateCheckPoint,       /* 创建达标点 */
    ThroughCheckPoint,      /* 经过达标点 */
    ChangeBackground,       /* 改变背景 */
    PlayFreeFallEnd,        /* 下降结束 */
    PlayDie,                /* 死亡 */
    PlayStateChange,        /* 无敌状态变化 */
    PlayScoreChange,        /* 分数变化 */
    PlayEnergyChange,       /* 能量变化 */
    PlayRapidDrop,          /* 快速下落 */
    PlayChangeSkin,         /* 更换皮肤 */
}

/// <summary>
/// Game-wide events. Listeners run in the order they were added, with the argument the raiser
/// passes.
/// </summary>
public class EventManage : BaseManage<EventManage>
{
    Dictionary<EventKey, Action<object>> eventDic;

    EventManage()
    {
        eventDic = new Dictionary<EventKey, Action<object>>();
    }

    public void AddEventListener(EventKey key, Action<object> listener)
    {
        // Listeners combine into one multicast delegate per key, so a listener added twice runs
        // twice for each event.
        if (eventDic.ContainsKey(key))
        {
            eventDic[key] += listener;
        }
        else
        {
            eventDic.Add(key, listener);
        }
    }

    public void InvokeEvent(EventKey key, object param = null)
    {
        // Raising a key that has no listener does nothing; a listener that throws skips the ones
        // after it, and the exception reaches the raiser.
        if (eventDic.ContainsKey(key))
        {
            eventDic[key](param);
        }
    }
}
