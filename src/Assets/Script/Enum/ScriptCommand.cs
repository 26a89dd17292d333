/// <summary>
/// Enumerations for script backgrounds, commands, effects, positions and talk-window types, each
/// with explicit integer values.
/// </summary>
public enum ScriptBg
{
	BG_EVENT = 0,
	BG_STAGE = 1,
}

public enum ScriptCommand
{
	None = -1,
	Wait = 0,
	Jump = 1,
	JumpCheckRank = 2,
	Tap = 3,
	TapWait = 4,
	Effect = 5,
	CurtainStart = 6,
	CurtainLoop = 7,
	CurtainOpen = 8,
	CurtainClose = 9,
	CurtainEnd = 10,
	FadeIn = 11,
	FadeOut = 12,
	CharaLoad = 13,
	CharaDisp = 14,
	CharaMove = 15,
	BgDisp = 16,
	Clear = 17,
	DialogParameter = 18,
	DialogPoint = 19,
	DialogBuy = 20,
	TalkWindow = 21,
	Talk = 22,
	/// <summary>
	/// Length is 23, the count of commands from Wait (0) through Talk (22); None, at -1, lies
	/// outside that range.
	/// </summary>
	Length = 23,
}

public enum ScriptEffect
{
	EFFECT_EVOLUTION = 0,
}

public enum ScriptPos
{
	/// <summary>
	/// X values sit 270 apart, symmetric around zero; Y values step down by 50 from 400.
	/// </summary>
	X0 = -270,
	X1 = 0,
	X2 = 270,
	Y0 = 400,
	Y1 = 350,
	Y2 = 300,
}

public enum ScriptWindowType
{
	TALK_POWER = 0,
	TALK_THINK_L = 1,
	TALK_THINK_R = 2,
	TALK_NORMAL_L = 3,
	TALK_NORMAL_R = 4,
	TALK_OFF = 5,
}
