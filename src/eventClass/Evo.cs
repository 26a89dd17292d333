/*
 * Plays the evolution event. The constructor keeps the evolved hero and makes a dummy copy of it
 * with display order 10 for the earlier form. Once loading finishes, both units get idle spines in
 * script character slots 0 and 1, the window is set to evolution mode and the EVO script starts.
 * When the script ends, the dummy is deleted and Done is raised.
 */
using UnityEngine;
using Garrimex;

namespace Event {
	//進化イベント
	public class Evo : Base {
		//状態
		private enum State {
			INIT,
			READY,
			SCRIPT,
			END
		}
		private State state_;

		//前のキャラと後のキャラ
		private HeroData hero_;
		private HeroData next_;

		//コンストラクタ
		protected Evo(HeroData hero) {
			//表示順を10に設定し、ダミー化
			hero_ = HeroData.CreateDummy(hero, 10);
			next_ = hero;
		}
		//生成
		public static Evo Create(HeroData hero) {
			return new Evo(hero);
		}
		//解放
		public override void Delete() { hero_.DeleteDummy(); }
		//アップデート
		public override void Update() {
			switch (state_) {
				//初期位置
				case State.INIT:
					// INIT only advances, so the spines are created no earlier than the second
					// Update.
					state_ = State.READY;
					break;
				//準備
				case State.READY:
					//全てのデータの読み込みを待つ
					if (!Loader.System.Loading) {
						//ウインドウの初期化モードを進化モードに
						Script.Data.WindowMode = Popup.AbilityRisingWindow.Situation.EVO;
						//両者を送り出す
						//前
						Script.Data.PrevUnit = hero_;
						Script.Data.Chara[0].Spine = SpineController.Create(hero_, Layer.EVENT, ID.MOTION.IDLE);
						Script.Data.Chara[0].Hero = hero_.Origin;
						//後
						Script.Data.Unit = next_;
						Script.Data.Chara[1].Spine = SpineController.Create(next_, Layer.EVENT, ID.MOTION.IDLE);
						Script.Data.Chara[1].Hero = next_.Origin;

						//スクリプトソー始動
						Script.Player.Start(Id.Bytes.EVO);
						state_ = State.SCRIPT;
					}
					break;
				//スクリプトソー再生中
				case State.SCRIPT:
					if (!Script.Player.Active) {
						Delete();
						state_ = State.END;
						Done = true;
					}
					break;
			}
		}
	}
}
