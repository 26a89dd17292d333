/*
 * Plays the summon event for an OriginHero. Once loading finishes, it builds an idle spine and a
 * dummy HeroData with display order 9, passes them to Script.Data and starts the SUMMON script.
 * When the script stops, it deletes the dummy and raises Done.
 */
using UnityEngine;
using Garrimex;

namespace Event {
	//召喚イベント
	public class Summon : Base {
		//段階
		private enum State { READY, SCRIPT, END }
		/// <summary>
		/// READY is the first enum value, so a new instance starts there without an explicit
		/// assignment.
		/// </summary>
		private State state_;

		//元になるOriginHero
		private OriginHero origin_;

		//スクリプトソーに送り出す為のHeroData
		private HeroData hero_dummy_;

		//コンストラクタ
		protected Summon(OriginHero origin) {
			origin_ = origin;
		}
		//生成
		public static Summon Create(OriginHero origin) {
			return new Summon(origin);
		}
		//解放
		public override void Delete() { }
		//アップデート
		public override void Update() {
			switch(state_) {
				//init状態はなし
				//表示モーションの読み込みのみ必要。

				//表示モーションの作成、ウインドウの用意
				case State.READY:
					if (!Loader.System.Loading) {
						Script.Data.Chara[0].Spine = 
							SpineController.Create(origin_, Layer.EVENT, ID.MOTION.IDLE);
						Script.Data.Chara[0].Hero = origin_;

						//表示順を9に設定してダミー化
						hero_dummy_ = HeroData.CreateDummy(origin_, 9);
						Script.Data.Unit = hero_dummy_;
						Script.Data.WindowMode = Popup.AbilityRisingWindow.Situation.DEFAULT;

						//スクリプトソー始動
						Script.Player.Start(Id.Bytes.SUMMON);
						state_ = State.SCRIPT;
					}
					break;
				//スクリプトソー再生中
				case State.SCRIPT:
					if (!Script.Player.Active) {
						hero_dummy_.DeleteDummy();
						hero_dummy_ = null;
						Delete();
						state_ = State.END;
						Done = true;
					}
					break;
			}
		}
	}
}
