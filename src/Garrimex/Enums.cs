/*
 * Shared numbering for the engine: material slots, task order, Unity layers, flip modes and touch
 * states.
 */
namespace Garrimex
{
	// 描画属性 (Graphic.MatTable の番号)
	public enum Attribute
	{
		NORMAL,
	}

	// タスクの実行順 (小さいほど先)
	public enum Priority
	{
		PSYS_INSTALL_UPDATE = 100,
		USER_LOADER_UPDATE = 200,
		USER_WEB_UPDATE = 300,
		SYSTEM_SCENE_MAIN = 1000,
		USER_READY = 1100,
		USER_SPINE_UPDATE = 1200,
		USER_EVENT_TALK = 1300,
		USER_INGAME_FADE = 1400,
		USER_PUPUP_UPDATE = 1500,
		SYSTEM_AE_DISP = 2000,
	}

	// 描画レイヤー (Unity のレイヤー番号、カメラはレイヤーごと)
	public enum Layer
	{
		DEFAULT = 0,
		/// <summary>
		/// Counting up from BACK = 8 gives MAIN = 9, FRONT = 10, EVENT = 11, ICON = 12, DIALOG = 13
		/// and LOADER = 14.
		/// </summary>
		BACK = 8,
		MAIN,
		FRONT,
		EVENT,
		ICON,
		DIALOG,
		LOADER,
	}

	// 反転
	public enum Flip
	{
		NORMAL,
		H,
		V,
		HV,
	}

	// タッチの状態
	public enum TouchState
	{
		UP,
	}
}
