/*
 * Test scene that shows one Spine character. The first UpdateMain call builds it in its idle
 * motion and fades in at once. After that, keypad keys 0, 1 and 2 switch it to the attack, walk or
 * idle motion.
 */
using UnityEngine;
using Garrimex;

//=============================================================================
/**
 * テスト場
 */
//=============================================================================
public class TestSpine : BaseScene
{
	SpineController     spine_;
	
	//-----------------------------------------------------------------------------
	// 開始
	//-----------------------------------------------------------------------------
	void Create()
	{
		// Built from two colors; called lazily from UpdateMain rather than at scene start.
		spine_ = SpineController.Create(Id.Prefab.SPINE_EXPLORER_BW, new Color(0f, 1f, 0f, 1f), new Color(0f, 0f, 1f, 1f));
		spine_.SetMotion(ID.MOTION.IDLE, true, 0);
		spine_.Visible = true;

		// A fade time of 0 shows the scene immediately.
		Fade.In(0.0f);
	}

	//-----------------------------------------------------------------------------
	// 終了
	//-----------------------------------------------------------------------------
	public override void OnDestroy()
	{}

	//-----------------------------------------------------------------------------
	// フレーム更新
	// ループ中の処理：各ゲーム進行処理はここ！
	//-----------------------------------------------------------------------------
	public override void UpdateMain()
	{
		// Creation happens on the first frame; later frames reuse spine_.
		if (spine_ == null) Create();
		// An else-if chain, so only one key is handled per frame, with 0 taking priority over 1
		// and 2.
		if (Input.GetKeyDown(KeyCode.Keypad0))
		{
			spine_.SetMotion(ID.MOTION.ATTACK_01, false, 0);
		}
		else if (Input.GetKeyDown(KeyCode.Keypad1))
		{
			spine_.SetMotion(ID.MOTION.WALK, true, 0);
		}
		else if (Input.GetKeyDown(KeyCode.Keypad2))
		{
			spine_.SetMotion(ID.MOTION.IDLE, true, 0);
		}
	}
}
