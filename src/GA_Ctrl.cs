/*
 * Static helpers that each send one analytics event through Connect.PostEvent as a category,
 * action and label triple. Each method fixes the category and some parts as literals and fills the
 * rest from its arguments. Bool, int and float arguments are turned into text by concatenating
 * them onto a string, so a bool appears as "True" or "False" and numbers use the default
 * conversion.
 */
using NativeConnect;
public class GA_Ctrl
{
	public static void click_Share()
	{
		Connect.PostEvent("HomeScreen", "Click", "Share");
	}
	public static void click_Skin()
	{
		Connect.PostEvent("HomeScreen", "Click", "Shop");
	}
	public static void click_Set()
	{
		Connect.PostEvent("HomeScreen", "Click", "Set");
	}
	public static void click_Signin(bool state)
	{
		// The label is the bool's text, for example "True" when sign-in succeeded.
		Connect.PostEvent("HomeScreen", "Signin", "" + state);
	}
	public static void click_Mode(string mode)
	{
		Connect.PostEvent("HomeScreen", "Mode", mode);
	}
	public static void click_Gift(bool state)
	{
		Connect.PostEvent("HomeScreen", "Gift", "" + state);
	}
	public static void click_Challenge(string ChallengeID, bool state)
	{
		// The challenge id itself becomes the action, so each challenge shows up as its own action
		// under one category.
		Connect.PostEvent("Challenge/Quest", ChallengeID, "" + state);
	}
	public static void FirstGamePlayNumber(int FirstDieTime)
	{
		// A count of 3 is posted as the label "3".
		Connect.PostEvent("GamePlay", "FirstGamePlayNumber", "" + FirstDieTime);
	}
	public static void PlayFirstHomeScreen(float FirstHomeScreen)
	{
		Connect.PostEvent("GamePlay", "FirstHomeScreen", "" + FirstHomeScreen);
	}
	public static void click_SkinBuy(string SkinID, bool state)
	{
		Connect.PostEvent("SkinBuy", SkinID, "" + state);
	}
	public static void click_SkinBuyWatchAd(string SkinID, bool state)
	{
		// Unlike click_SkinBuy, the state is appended to a prefix, so true gives the label
		// "DemovideowatchTrue".
		Connect.PostEvent("SkinBuy", SkinID, "Demovideowatch" + state);
	}
	public static void EndlessLevelPlayTimeORHitScore(int DieTime, int HitScore)
	{
		// Both values are numbers sent as text: a die time of 45 and a score of 120 post
		// ("EndlessLevelTime", "45", "120").
		Connect.PostEvent("EndlessLevelTime", "" + DieTime, "" + HitScore);
	}
	public static void Fuhuo_VideoLoaded(bool state)
	{
		Connect.PostEvent("ReviveScreen", "ScreenReviveLoaded", "" + state);
	}
	public static void Fuhuo_InterADShow(bool state)
	{
		Connect.PostEvent("ReviveScreen", "InterAdShow", "" + state);
	}
	public static void Fuhuo_ContinueClick()
	{
		Connect.PostEvent("ReviveScreen", "Click", "ContinueClick");
	}
	public static void Fuhuo_VideoWatchClick()
	{
		Connect.PostEvent("ReviveScreen", "Click", "ReviveWatchClick");
	}
	public static void JieSuan_VideoLoaded(bool state)
	{
		Connect.PostEvent("SettlementScreen", "SettlementScreenVideoLoaded", "" + state);
	}
	public static void JieSuan_VideoWatchClick()
	{
		Connect.PostEvent("SettlementScreen", "Click", "VideoWatchClick");
	}
	public static void JieSuan_GiftClick()
	{
		Connect.PostEvent("SettlementScreen", "Click", "GiftClick");
	}
	public static void JieSuan_GoHomeClick()
	{
		Connect.PostEvent("SettlementScreen", "Click", "GoHomeClick");
	}
	public static void JieSuan_RestarClick()
	{
		Connect.PostEvent("SettlementScreen", "Click", "RestarClick");
	}
	public static void click_Evaluationpage_Yes(float GameTime, int BestScore)
	{
		// Prefixes are glued directly to the values, so 12.5 and 300 give "GameTime12.5" and
		// "BestScore300".
		Connect.PostEvent("Evaluationpage_yes", "GameTime" + GameTime, "BestScore" + BestScore);
	}
	public static void click_Evaluationpage_No(float GameTime, int BestScore)
	{
		Connect.PostEvent("Evaluationpage_No", "GameTime" + GameTime, "BestScore" + BestScore);
	}
	public static void click_skinshare(bool state)
	{
		Connect.PostEvent("Sharescene", "skinshare", "" + state);
	}
	public static void click_rankshare(bool state)
	{
		Connect.PostEvent("Sharescene", "rankshare", "" + state);
	}
	public static void PlayerCount(string mode, int count)
	{
		// The mode string is the action and the count is the label, for example ("PlayerCount",
		// mode, "4").
		Connect.PostEvent("PlayerCount", mode, "" + count);
	}
	public static void OpenGame()
	{
		Connect.PostEvent("OpenGame", "OpenGame", "1");
	}
	public static void EnterGame()
	{
		// The action text "Fist" is a fixed literal that any reports filtering on it must match
		// exactly.
		Connect.PostEvent("EnterGame", "Fist", "1");
	}
	public static void Level(int level, bool state)
	{
		// The level number is the action and the outcome is the label, for example level 7 passed
		// gives ("Level", "7", "True").
		Connect.PostEvent("Level", "" + level, "" + state);
	}
	public static void Task_VideoLoaded(bool state)
	{
		Connect.PostEvent("TaskScreen", "TaskScreenVideoLoaded", "" + state);
	}
	public static void Task_VideoWatchClick()
	{
		Connect.PostEvent("TaskScreen", "Click", "VideoWatchClick");
	}
	public static void Turn_VideoLoaded(bool state)
	{
		Connect.PostEvent("TurnScreen", "TurnScreenVideoLoaded", "" + state);
	}
	public static void Turn_VideoWatchClick()
	{
		Connect.PostEvent("TurnScreen", "Click", "VideoWatchClick");
	}
	public static void Gift_VideoLoaded(bool state)
	{
		Connect.PostEvent("GiftScreen", "GiftScreenVideoLoaded", "" + state);
	}
	public static void Gift_VideoWatchClick()
	{
		Connect.PostEvent("GiftScreen", "Click", "VideoWatchClick");
	}
	public static void click_SkinUse(string SkinID)
	{
		Connect.PostEvent("SkinUse", SkinID, "use");
	}
	public static void RewardCount(string str)
	{
	}
}
