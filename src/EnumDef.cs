using UnityEngine;

#region enum
/// <summary>
/// Ad slots passed to AdMgr, both to check whether an ad is enabled and to show a rewarded video.
/// </summary>
public enum AD_TYPE
{
    Default,
    Game_Promoted,              /* 游戏中，直接在游戏开始前播放的视频广告 */
    Game_Death_Revive_Refused,  /* 游戏死亡，点击再来一次时播放的视频广告 */
    Game_Death_Revive_Useup,    /* 游戏死亡，点击复活时，没有宝石时播放的视频广告 */
    Game_Pause,                 /* 游戏中，暂停，点击下一关播放的视频广告 */
    Game_Revive,                /* 游戏中，复活时，在游戏继续前播放的视频广告 */
    Reward_Online,              /* 结算界面，点击双倍 */
    Reward_Double,              /* 奖励界面，点击双倍after，播放视频广告after，再播放该视频广告 */
    Reward_Shop,                /* 商店界面，点击金币皮肤，点击免费获得 */
    Reward_Task,                /* 任务完成时，点击任务奖励双倍 */
    Reward_Turntable,           /* 转盘结束时，点击双倍奖励 */
};

/// <summary>
/// Numbering starts at 1, so default(GameState), which is 0, matches no member.
/// </summary>
public enum GameState
{
    InHall = 1,
    InGame,
    Stop,
    GameOver,
}

public enum BallState
{
    Normalcy = 1,
    InvincibleState,
    Die,
    Promoted,
    FreeFall,
}

public enum WindowID
{
    OS_SetingUI = 1001,
    OS_StoreUI = 1002,
    OS_SkinUnlockUI = 1003,
    OS_ShowGiftUI = 1004,
    OS_ClearingUI = 1005,
    OS_TaskAwardUI = 1006,
    OS_RiseAgainUI = 1007,
    OS_OnlineGift = 1008,
    OS_Turntable = 1009,
    OS_PromotedUI = 1010,
    OS_DailyBonusUI = 1011,
    OS_PraiseUI = 1012,
    OS_LanguageUI = 1013,
}

/// <summary>
/// The sounds passed to playEffectById.
/// </summary>
public enum SoundClip
{
    Button = 1001,      /* 按钮 */
    RandomTurn = 1002,  /* 随机转 */
    GemAdd = 1003,      /* 转盘收益 */
    GemDisperse = 1004, /* 宝石散开 */
    Turn = 1005,        /* 转动 */

    Hit = 2001,         /* 碰撞 */
    BreakUp = 2002,     /* 破碎 */
    Skill = 2003,       /* 技能 */
    Die = 2004,         /* 死亡 */
    Thump = 2005,       /* 咚 */

    GameStart = 3001,   /* BGM游戏开始 */
    GameScene = 3002,   /* BGM游戏场景 */

    Restar = 3003,      /* BG重新继续 */
    Promoted = 3004,    /* BGM平台升级 */
}

public enum ArenaType
{
    StageMode = 1,  /* 关卡模式 */
    EndlessMode,    /* 无尽模式 */
}

public enum GiftState
{
    AlreadyGet = 1, //已经领取
    AbleToGet,      //可领取
    NotGet,         //尚无法领取
}

public enum TerraceType
{   /* 台阶的属性 */
    /// <summary>
    /// These values match the first two members of TerraceMaterialType.
    /// </summary>
    Security = 0,   /* 安全台阶 */
    Obstacle = 1,   /* 障碍台阶 */
}

public enum TerraceMaterialType
{   /* 台阶材质 */
    Security = 0,   /* 安全台阶 */
    Obstacle = 1,   /* 障碍台阶 */
    Smashed = 2,    /* 被砸碎的台阶 */
    Bottom = 3,     /* 最底下的台阶 */
}
#endregion
