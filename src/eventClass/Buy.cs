/*
 * Runs the weapon-grant event as a per-frame state machine driven by Manager. Create picks a
 * random hero able to equip the weapon. The event builds that hero's idle spine and waits for
 * loading. It then hands the spine, hero, weapon and window mode to Script.Data and plays the BUY
 * script. If the script reports a positive result, an equip API call is made and its result
 * applied before Done is raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Garrimex;

namespace Event {
	//武器付与イベント
	public class Buy : Base {
		private enum State {
			INIT,
			READY,
			SCRIPT,
			EQUIP,
			END
		}
		private State state_;


		private WeaponData weapon_;
		private HeroData hero_;

		private SpineController spine_;

		private Web.ApiWeaponEquip api_equip_;

		//コンストラクタ
		protected Buy(WeaponData weapon, HeroData hero) {
			weapon_ = weapon;
			hero_ = hero;
		}
		//生成
		public static Buy Create(WeaponData weapon) {
			List<HeroData> list = HeroData.GetEquipList(weapon);
			if(list.Count > 0) {
				// When no hero can equip the weapon, Create returns null without constructing
				// anything, so no event is queued. Otherwise Random.Range with int bounds excludes
				// the upper bound, so with three candidates num is 0, 1 or 2.
				int num = UnityEngine.Random.Range(0, list.Count);
				return new Buy(weapon, list[num]);
			}
			return null;
		}
		//解放
		public override void Delete() { }
		//アップデート
		public override void Update() {
			switch (state_) {
				//初期位置
				case State.INIT:
					//表示モーションの作成
					spine_ = SpineController.Create(hero_, Layer.EVENT, ID.MOTION.IDLE);
					state_ = State.READY;
					break;
				//準備
				case State.READY:
					//全てのデータの読み込みを待ち、表示用スパインを受け渡す
					//表示ユニットと装備武器情報を記入
					if (!Loader.System.Loading) {
						//拝借するスパインを化身番号0に、このあとこちらの作業は行わないのでクラスから外す。
						Script.Data.Chara[0].Spine = spine_;
						spine_ = null;
						Script.Data.Chara[0].Hero = hero_.Origin;
						Script.Data.Unit = hero_;
						Script.Data.Weapon = weapon_.Origin;
						Script.Data.WindowMode = Popup.AbilityRisingWindow.Situation.GIVE;
						//スクリプトソー始動
						Script.Player.Start(Id.Bytes.BUY);
						state_ = State.SCRIPT;
					}
					break;
				//スクリプトソー再生中
				case State.SCRIPT:
					if (!Script.Player.Active) {
						Delete();
						if (Script.Data.Result) {
							api_equip_ = new Web.ApiWeaponEquip(weapon_, hero_);
							state_ = State.EQUIP;
						} else {
							Done = true;
							state_ = State.END;
						}
					}
					break;
				//装備
				case State.EQUIP:
					if(api_equip_.Done) {
						EquipData.UpdateEquip(api_equip_.Result);
						// Only a hero placed in the party (PartyIndex 0 or above) has an in-game
						// entry whose weapon display is changed; a negative index skips it.
						if (hero_.PartyIndex >= 0) InGame.HeroList[hero_.PartyIndex].ChangeWeapon();
						hero_.UpdateIcon();
						api_equip_ = null;

						// Done is raised here and in the declined branch only; Manager checks it
						// right after this Update and moves its queue to the next event.
						Done = true;
						state_ = State.END;
					}
					break;

			}

		}
	}
}
