/*
 * Lists the heroes who can take the weapon in BaggagePage.Instance_.HaveEquipProv. Start resets to
 * START, where the next Update reads that weapon, fetches the matching heroes and sizes the swipe
 * list. FREE watches each frame's equip button, and a tap sends Web.ApiWeaponEquip. EQUIP waits
 * for that request, then updates equip data, battle party weapons and icons, clears the pending
 * weapon and returns to the weapon list through SetEquipMode(false). OutGame.Command is true while
 * the request is in flight.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipTab : BaseTab
{
	private enum Mode
	{
		START	= 0,
		FREE,
		EQUIP	,
	}
	private Mode					mode_;

	/// <summary>
	/// A fixed pool of FRAME_MAX frames is reused while scrolling; Disp fills it with whichever
	/// heroes are in view.
	/// </summary>
	private OutFrame.EquipFrame[]	frames_ 		= new OutFrame.EquipFrame[FRAME_MAX];

	private HeroData				fetch_data_		= null;
	private Web.ApiWeaponEquip		api_equip_		= null;
	private WeaponData				weapon_;
	

	//武器装備するのに使う
	protected List<HeroData>		ref_equip_heros_	= null;

	/**
	 * @brief コンストラクタ
	 */
	public EquipTab(Garrimex.Atlas atlas)
	{
		for(int i = 0; i < FRAME_MAX; i++)
		{
			frames_[i] = new OutFrame.EquipFrame(atlas);
		}
		mode_		= Mode.START;
		fetch_data_ = null;
	}

	/**
	 * @brief 破棄
	 */
	public override void Destroy()
	{
		foreach (OutFrame.EquipFrame frame in frames_)
		{
			frame.Destroy();
		}
		base.Destroy();
	}

	/**
	 * @brief 初期化
	 */
	public override void Init(Garrimex.AeLayer range_layer)
	{	//スワイプの初期化
		SwipeInit(range_layer, 0.25f);
		//表示数の初期化
		SetItemCount(0, VIEW_COUNT);
		is_ready_ = true;
	}

	//画面表示開始時
	public override void Start()
	{
		mode_= Mode.START;
	}

	//画面遷移処理
	public override void End()
	{
		// Every listed hero's icon spine is hidden before the list reference is dropped.
		IconHidden();
		fetch_data_ = null;
		weapon_ = null;
		ref_equip_heros_ = null;
	}

	/// <summary>
	/// 更新処理
	/// ここではスワイプと装備切り替えを行っている
	/// </summary>
	public override void Update()
	{
		if(!is_ready_)
		{
			return;
		}

		//スワイプの更新処理
		swipe_.Update();

		switch(mode_)
		{
		case Mode.START:		//キャラリストから武器を装備ならここから
			// HaveEquipProv must be set before START runs, since weapon_ decides both the hero
			// list and the later request.
			weapon_			= BaggagePage.Instance_.HaveEquipProv; 
			//武器を装備できるキャラを取得
			ref_equip_heros_= HeroData.GetEquipList(weapon_, false);
			//変更がある可能性も
			SetItemCount(ref_equip_heros_.Count, VIEW_COUNT);
			//ステップを更新
			mode_			= Mode.FREE;
			break;

		case Mode.FREE:			//通常動作
			for(int i = 0; i < frames_.Length; i++)
			{
				// Frames are checked only while the touch is inside the swipe area; otherwise the
				// loop stops for this frame.
				if(!SwipeAreaTouchCheck())
				{
					break;
				}

				//装備ボタンがタップされたか
				if(frames_[i].TapEquip)
				{	//武器を装備させるキャラのデータ
					// The first tapped frame wins. Its hero and weapon_ go into the request, and
					// EQUIP stops any further taps from being read.
					fetch_data_	= frames_[i].DispData;
					mode_		= Mode.EQUIP;

					api_equip_	= new Web.ApiWeaponEquip(weapon_, fetch_data_);
					OutGame.Command	= true;
					break;
				}
			}
			break;

		case Mode.EQUIP:		//装備通信の完了待ち
			if(api_equip_.Done)
			{	//以前装備していたキャラのデータ
				// The hero holding the weapon is read before UpdateEquip applies the result.
				HeroData hero = weapon_.Hero;
				//装備情報の更新
				EquipData.UpdateEquip(api_equip_.Result);
				if(hero != null)
				{	//以前装備していたキャラがパーティーにいれば
					//戦闘シーンのHeroListの武器を変更
					if (hero.PartyIndex >= 0)
					{
						// A PartyIndex of 0 or more marks a party member, and the battle-side hero
						// at that index gets ChangeWeapon; a negative index leaves the battle list
						// alone.
						InGame.HeroList[hero.PartyIndex].ChangeWeapon();
					}
					//キャラクターのアイコンモーションの変更
					hero.UpdateIcon();
				}
				//キャラに装備させた武器の情報を変更
				if (fetch_data_.PartyIndex >= 0)
				{
					InGame.HeroList[fetch_data_.PartyIndex].ChangeWeapon();
				}
				//アイコンの更新
				fetch_data_.UpdateIcon();
				//装備する武器の情報を削除
				BaggagePage.Instance_.HaveEquipProv = null;
				//通信データの破棄
				api_equip_	= null;
				//武器情報
				fetch_data_	= null;
				weapon_		= null;
				//武器タブでの操作のモードに戻る
				BaggagePage.Instance_.SetEquipMode(false);
				//操作不能状態を解除
				OutGame.Command	= false;
			}
			break;
		}
	}

	/**
	 * @brief 表示処理
	 */
	public override void Disp()
	{
		if(!is_ready_)
		{
			return;
		}

		//表示したフレームの数
		int count= 0;
		// Each hero takes frame_height_ going down from SwipeY. Only heroes inside IsDispRange, up
		// to FRAME_MAX of them, get a frame and a visible icon; all others have their icon hidden.
		float posY= SwipeY;
        //キャラリストがなければreturn
        if(ref_equip_heros_ == null)
        {
            return;
        }
        //キャラごとに表示
		foreach (HeroData data in ref_equip_heros_)
		{	//表示できるフレームは5つまで
			//範囲内かどうか
			if((count < FRAME_MAX) &&
			   IsDispRange(posY))
			{	//SetDataでキャラ情報等を表示
				frames_[count].SetData(data);
				data.IconSpine.Visible	= true;
				frames_[count++].Disp(posY);
			}
			else
			{	//範囲外はアイコンを非表示
				data.IconSpine.Visible	= false;
			}

			posY -= frame_height_;
		}
		//残りのフレームは空にする
		for (; count < frames_.Length; count++)
		{
			// Unused frames get null data, so their TapEquip is false and no earlier hero is left
			// in them.
			frames_[count].SetData(null);
		}

		swipe_.DispScrollBar();
	}

	//スパインの非表示
	private void IconHidden()
	{
        if(ref_equip_heros_ == null)
        {
            return;
        }

		foreach (HeroData data in ref_equip_heros_)
		{
			data.IconSpine.Visible	= false;
		}
	}
}
