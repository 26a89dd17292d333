/*
 * Draws one row of the summon list. The constructor loads a separate icon animation, hides unused
 * layers and starts both players; SetData assigns a SummonListData. Disp fills the layers with
 * level-1 stats, the price, and a warning when a summon is not possible. The tab reads TapSummon
 * and TapDetail against the data set by its last Disp call, while EnoughMoney and CheckMaxHero
 * decide whether a summon can proceed.
 */
using System;
using Garrimex;
using UnityEngine;

namespace OutFrame {
	public class SummonFrame : BaseFrame {
		//ガチャアイコンアニメーション用
		private AePlayer icon_ae_;
		//表示用召喚リスト
		private SummonListData data_;

		//---------------------------------------------------------
		// ■コンストラクタ
		//---------------------------------------------------------
		public SummonFrame(Atlas atlas) : base(atlas, Id.Ae.UNIT_SUMMON_LIST) {
			//ガチャアイコンアニメーション
			icon_ae_ = Loader.AePlayer.Load(Id.Ae.UNIT_LIST_ICON, atlas_, false);

			//雇用表記を設定
			ae_[30].String = OriginSysText.GetData("OG_HERO_EMPLOY").Text;

			//アニメーションレイヤの無効化
			ae_[21].Visible = false; //LorlelixConnectionIcon
			ae_[20].Visible = false; //ClassBkLorlelixConnectionClass
			ae_[19].Visible = false; //ClassBkLorlelixConnectionSlash
			ae_[18].Visible = false; //DetailBkLorlelixConnectionClass
			ae_[17].Visible = false; //DetailBkLorlelixConnectionSlash
			ae_[16].Visible = false; //ClassLorlelixConnectionStar
			ae_[15].Visible = false; //RareStar
			icon_ae_[2].Visible = false;//Exchange
			icon_ae_[1].Visible = false;//New
			icon_ae_[0].Visible = false;//Special

			//数値をアニメーションレイヤから設定するための置き換え
			ae_[24] = new AeLayerNumberAbbr(ae_[24]);
			ae_[29] = new AeLayerNumberAbbr(ae_[29]);
			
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
		public SummonListData DispData { get { return data_; } }
		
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
		public void SetData(SummonListData data) { data_ = data; }

		//描画
		public override void Disp(float pos) {
			// With no data assigned the frame draws nothing, which is how the tab blanks unused
			// frames.
			if (ae_ == null || data_ == null) return;

			//位置変更
			ae_.Y = pos;
			icon_ae_.Y = pos;

			//レイヤ設定
			ae_[39].String = data_.Name;
			ae_[38].Number = GameCalc.HpCalc(data_.Origin.HpBase, 1);
			// Rank is stored from 0, so a stored 2 shows as 3; the level slot shows 1, matching
			// the level used in the HP, attack and find calculations.
			icon_ae_[9].Number = data_.Origin.Rank + 1; //ランクは1からスタート
			icon_ae_[8].Number = 1;
			ae_[34].String = OriginSysText.GetData("OG_HERO_JOB").Text;
			ae_[35].String = data_.Origin.OriginClass.Name;
			ae_[40].Number = data_.Origin.Element;
			ae_[44].Number = (int)data_.Origin.Equip1;
			ae_[43].Number = (int)data_.Origin.Equip2;
			ae_[33].String = "";
			ae_[32].Visible = false;
			ae_[31].String = "";
			

			//攻撃力　及び　索敵力計算
			int atk = GameCalc.AttackCalc(data_.Origin.AtkBase, 0, 1, CommonData.GetPowUpRate(data_.Origin.Job));
			// Power combines level-1 attack, built from base attack and the job's power-up rate,
			// with level-1 HP; both power and find are shown only as ranks.
			int power = GameCalc.PowerCalc(atk, GameCalc.HpCalc(data_.Origin.HpBase, 1));
			int power_rank = GameCalc.PowerRank(power);
			int find_rank = GameCalc.FindRank(GameCalc.FindCalc(data_.Origin.Find, 1));

			ae_[12].String = OriginSysText.GetData("OG_COM_ATK_POWER").Text;
			ae_[11].Number = power_rank;
			ae_[10].String = OriginSysText.GetData("OG_COM_FIND_POWER").Text;
			ae_[9].Number = find_rank;

			//コイン表示
			if (data_.UseSmileCoin) {
				ae_[25].Visible = true;
				ae_[24].Number = data_.Price;
				ae_[29].String = "";
				ae_[22].Visible = false;
				ae_[23].Visible = true;
			} else {
				ae_[25].Visible = false;
				ae_[24].String = "";
				ae_[29].Number = data_.Price;
				ae_[22].Visible = true;
				ae_[23].Visible = false;
			}

			// Layers 26 to 28 are shown only when the price cannot be paid or the hero list has
			// reached its limit.
			if (EnoughMoney && CheckMaxHero) {
				ae_[28].Visible = false;
				ae_[27].Visible = false;
				ae_[26].Visible = false;
			} else {
				ae_[28].Visible = true;
				ae_[27].Visible = true;
				ae_[26].Visible = true;
			}

			//描画
			ae_.Disp();

			//----
			//顔
			Vector3 icon_pos = new Vector3(ae_[13].X + 70.0f, ae_[13].Y + 20.0f);
			if (data_.IconSpine.Ready)
				data_.IconSpine.SetInit(icon_pos, SPINE_ICON_SIZE);
			//ほかのHP系表示とデータチェックを合わせるため直値で最大HPを指定
			int max_hp = data_.Origin.HpBase;
			float hp_bar_x = ae_[13].X + 100.0f;
			float hp_bar_y = ae_[13].Y + 5.0f;
			// Icon and HP gauge are drawn on the MAIN layer after the frame animation, then the
			// layer is set to BACK for whatever draws next.
			Graphic.SetLayer(Layer.MAIN);
			icon_ae_.Disp();
			HpGauge.Disp(hp_bar_x, hp_bar_y, max_hp, max_hp);
			Graphic.SetLayer(Layer.BACK);

		}

		//選択タップチェック
		public bool TapSummon {
			get {
				if (ae_ != null && data_ != null) {
					if (ae_[23].Tap || ae_[22].Tap)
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
					if (ae_[13].Tap)
						return true;
					return false;
				}
				return false;
			}
		}

		//支払い可能な金額かの確認
		public bool EnoughMoney {
			get {
				// Smile-coin rows compare the coin balance with Price cast to uint, while other
				// rows compare Money with Origin.Cost. data_ must be set, since it is read without
				// a null check.
				return data_.UseSmileCoin?
					CommonData.SmileCoin >= (uint)data_.Price : CommonData.Money >= data_.Origin.Cost;
			}
		}

		/// <summary>
		/// True while the hero count is below HeroMax; with a limit of 20, 19 heroes allow one more
		/// summon but 20 do not.
		/// </summary>
		public bool CheckMaxHero { get { return CommonData.HeroMax > HeroData.GetList().Count; } }
	}
}
