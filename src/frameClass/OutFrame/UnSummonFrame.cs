/*
 * Draws one row of the owned-hero list. The constructor loads the icon animation, hides unused
 * layers and starts both players. Disp fills name, HP, rarity, level, job, equipped weapon, stat
 * ranks, the revival wait and the popularity return button from the assigned HeroData. TapUnSummon
 * reports a return-button tap only for heroes outside the party, and TapDetail reports a tap on
 * the unit area.
 */
using System;
using Garrimex;
using UnityEngine;

namespace OutFrame {
	public class UnSummonFrame : BaseFrame {
		//ガチャアイコンアニメーション用
		private AePlayer icon_ae_;
		//表示用ユニットデータ
		private HeroData data_;

		//---------------------------------------------------------
		// ■コンストラクタ
		//---------------------------------------------------------
		public UnSummonFrame(Atlas atlas) : base(atlas, Id.Ae.UNIT_UNSUMMON_LIST) {
			//ガチャアイコンアニメーション
			icon_ae_ = Loader.AePlayer.Load(Id.Ae.UNIT_LIST_ICON, atlas_, false);

			//待機表示アニメーションレイヤの無効化
			ae_[38].Visible = false; ae_[37].Visible = false;
			//アニメーションレイヤの無効化
			ae_[22].Visible = false; //ClassLorlelixConnectionIcon
			ae_[21].Visible = false; //ClassBkLorlelixConnectionClass
			ae_[20].Visible = false; //DetailBkLorlelixConnectionclass
			ae_[19].Visible = false; //ClassBkLorlelixConnectionSlash
			ae_[18].Visible = false; //DetailBkLorlelixConnectionSlash
			ae_[17].Visible = false; //ClassLorlelixConnectionStar
			ae_[16].Visible = false; //RareStar
			icon_ae_[1].Visible = false;//New
			icon_ae_[0].Visible = false;//Special
			icon_ae_[2].Visible = false;//Exchange

			//数値をアニメーションレイヤから設定するための置き換え
			ae_[43] = new AeLayerNumberAbbr(ae_[43]);

			//アニメーションプレイヤーの始動
			ae_.Play();
			icon_ae_.Play();

			//各変数の初期化
			data_ = null;
		}

		//---------------------------------------------------------
		// ■アクセスメソッド
		//---------------------------------------------------------
		//表示データ
		public HeroData DispData { get { return data_; } }

		//---------------------------------------------------------
		// ■Publicメソッド
		//---------------------------------------------------------
		//解放
		public override void Destroy() {
			//params
			data_ = null;

			//member
			if (icon_ae_ != null) {
				icon_ae_.Delete();
				icon_ae_ = null;
			}
			Clear();
		}

		//更新
		public override void Update() { }
		//表示データ設定
		public void SetData(HeroData data) { data_ = data; }

		//描画
		public override void Disp(float pos) {
			if (ae_ == null || data_ == null) return;

			//位置変更
			ae_.Y = pos;
			icon_ae_.Y = pos;

			//レイヤ設定
			ae_[31].String = data_.Name;
			ae_[30].Number = data_.Hp;
			icon_ae_[9].Number = data_.Rare;
			icon_ae_[8].Number = data_.Lv;
			ae_[26].String = OriginSysText.GetData("OG_HERO_JOB").Text;
			ae_[27].String = data_.JobStr;
			ae_[32].Number = data_.Origin.Element;
			ae_[36].Number = (int)data_.Origin.Equip1;
			ae_[35].Number = (int)data_.Origin.Equip2;

			//装備武器情報を記入
			if (data_.Weapon != null) {
				WeaponData weapon = data_.Weapon;
				ae_[25].Number = weapon.Origin.Rare;
				ae_[24].Visible = true;
				ae_[24].Number = (int)weapon.Origin.Type;
				if (weapon.Name != null) ae_[23].String = weapon.Name;
			} else {
				ae_[25].String = "";
				ae_[24].Visible = false;
				ae_[23].String = "";
			}

			//攻撃力　及び　索敵力計算
			int power_rank = GameCalc.PowerRank(data_.Power);
			int find_rank = GameCalc.FindRank(data_.Find);

			ae_[13].String = OriginSysText.GetData("OG_COM_ATK_POWER").Text;
			ae_[12].Number = power_rank;
			ae_[11].String = OriginSysText.GetData("OG_COM_FIND_POWER").Text;
			ae_[10].Number = find_rank;

			//死亡ユニットならば待機中を表示
			if (data_.EscapeFloor > 0) {
				ae_[38].Visible = true; ae_[37].Visible = true;
				ae_[3].Visible = false;
				ae_[42].String = MainText.GetRevivalFloor(data_.EscapeFloor);
			} else {
				ae_[38].Visible = false; ae_[37].Visible = false;
				ae_[3].Visible = false;
				ae_[42].String = "";
			}

			//人気度及び復帰待機中表示
			ae_[3].Visible = data_.PartyIndex >= 0;
			if (data_.PartyIndex > -1) {
				ae_[39].Visible = false;
				ae_[43].String = "";
				ae_[44].String = "";
				ae_[41].Visible = false;
				ae_[40].Visible = false;
			} else {
				ae_[39].Visible = true;
				ae_[43].Number = data_.Popular;
				ae_[44].String = OriginSysText.GetData("OG_HERO_RETURN").Text;
				ae_[41].Visible = true; ae_[40].Visible = true;
			}

			//描画
			ae_.Disp();

			//----
			//顔
			Vector3 icon_pos = new Vector3(ae_[14].X + 70.0f, ae_[14].Y + 20.0f);
			// Unlike the summon list, the icon spine is positioned without checking Ready.
			data_.IconSpine.SetInit(icon_pos, SPINE_ICON_SIZE);

			float hp_bar_x = ae_[14].X + 100.0f;
			float hp_bar_y = ae_[14].Y + 5.0f;
			Graphic.SetLayer(Layer.MAIN);
			icon_ae_.Disp();
			// The gauge shows current HP against HpMax, so a damaged hero's bar is partly empty.
			HpGauge.Disp(hp_bar_x, hp_bar_y, data_.Hp, data_.HpMax);
			Graphic.SetLayer(Layer.BACK);
		}

		//人気度お返しチェック
		public bool TapUnSummon {
			get {
				if (ae_ != null && data_ != null) {
					// The PartyIndex check repeats the rule from Disp, so a party member never
					// reports a return tap even if layer 39 is tapped.
					if (ae_[39].Tap && data_.PartyIndex == -1)
						return true;
					return false;
				}
				return false;
			}
		}

		//ユニット詳細表示チェック
		public bool TapDetail {
			get {
				if (ae_ != null && data_ != null) {
					if (ae_[14].Tap)
						return true;
					return false;
				}
				return false;
			}
		}

	}
}
