/*
 * Debug view that loads a hero Spine model with a chosen weapon and plays its attack or a skill
 * effect over the in-game background. Init creates MainTask, which calls UpdateMain each tick.
 * INIT builds the weapon list and starts a load, LOADHERO swaps in NextHero once it is ready, and
 * ATTACK and SKILL_PLAY return to IDLE when the motion or skill ends. Buttons only change the
 * browsed selection or start motions; a new model loads only from Play when the selection changed.
 * Destroy clears the task and frees both models.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Garrimex;

namespace SoundDebug
{
	public class HeroDebug : MonoBehaviour {
		enum STATE {
			INIT,
			LOADHERO,
			IDLE,
			SKILL_INIT,
			SKILL_PLAY,
			ATTACK,
		}
		[SerializeField] UnityEngine.UI.Text Title;
		[SerializeField] UnityEngine.UI.Text PlayButton;
		[SerializeField] int HeroNo;
		[SerializeField] int HeroEquipType;
		[SerializeField] int EquipNo;
		/// <summary>
		/// Weapons fitting either of the selected hero's two equip types; rebuilt on every hero
		/// change.
		/// </summary>
		[SerializeField] List<OriginWeapon> EquipList = new List<OriginWeapon>();

		[SerializeField] Vector3 Pos = new Vector3(270, 100, 0);

		[SerializeField] Texture InGameRender;
		[SerializeField] GameObject InGameBG;

		/// <summary>
		/// Browsed selections; HeroNo and EquipNo hold what is actually loaded.
		/// </summary>
		int SetHeroNo;
		int SetEquipNo;
		/// <summary>
		/// Recomputed each SKILL_PLAY tick from the hit window, so the toggle only holds until the
		/// next tick while a skill plays.
		/// </summary>
		bool SkillHitDisp = true;

		SpineObject Hero;
        SpineObject NextHero;
		Skill.Player SkillPlayer;
		Collider2d CollBody;
		Collider2d CollAttack;
		Collider2d CollSkill;
		Task MainTask;
		STATE State;

		/// <summary>
		/// Seconds since the skill began; the window is open strictly between SkillHitStart and
		/// SkillHitDuration, which holds an end time, not a length.
		/// </summary>
		float SkillHitTime;
		float SkillHitStart;
		float SkillHitDuration;

		public void Init()
		{
			State = STATE.INIT;

			Title.text = GetTitle;
			PlayButton.text = "PLAY";

			SpineManager.Init();
			SpineManager.Camera = new Vector3(-540.0f, -384.0f, 0.0f);
            Hero = null;
            NextHero = null;

			MainTask = Task.Create(UpdateMain, Priority.SYSTEM_SCENE_MAIN);
		}

		public void Destroy()
		{
			if (MainTask != null) {
				MainTask.Clear();
			}

            // NextHero is freed too in case Destroy comes mid-load.
            if (NextHero != null)
            {
                NextHero.Destroy();
                NextHero = null;
            }

            if (Hero != null)
            {
				Hero.Destroy();
                Hero = null;
            }

            SpineManager.OnDestroy ();
        }

		void UpdateMain()
		{
			Garrimex.Sprite.Disp(InGameRender, 0.0f, Config.IN_GAME_CAMERA_Y, Garrimex.Attribute.NORMAL);

			switch (State)
			{
				case STATE.INIT:
					// INIT has no exit of its own: UpdateHero moves to LOADHERO, and on an equip
					// mismatch State stays INIT and the whole step repeats next tick.
					InGameBG ingamebg = InGameBG.GetComponent<InGameBG> ();
					ingamebg.SetAtlas(BgData.GetAtlasId(CommonData.Floor));
					
					EquipListReset();
					UpdateHero();

					Title.text = GetTitle;
					break;

				case STATE.LOADHERO:
					// The old model is destroyed only when the new one is ready, so one stays
					// shown during loading.
					if (NextHero.Ready) {
						if (Hero != null) {
							Hero.Destroy();
							Hero = null;
						}

						Hero = NextHero;
						NextHero = null;

						Hero.Spine.Visible = true;
						Hero.Spine.SetMotion(ID.MOTION.IDLE, true, 0);
						Hero.Spine.SetAttachment(EquipList[EquipNo].Image, EquipList[EquipNo].Image);

						PlayButton.text = "PLAY";
						State = STATE.IDLE;
					}
					break;

				case STATE.IDLE:
					break;

				case STATE.ATTACK:
					if (Hero.Spine.IsEndAnimation) {
						Hero.Spine.SetMotion(ID.MOTION.IDLE, true, 0);
						PlayButton.text = "PLAY";
						State = STATE.IDLE;
					}
					break;

				case STATE.SKILL_INIT:
					SkillHitDisp = true;
					State = STATE.SKILL_PLAY;
					SkillHitTime = SkillHitStart = 0.0f;
					// Defaults when no OriginSkill effect name matches: a window of 0 to 30 with
					// hits shown.
					SkillHitDuration = 30.0f;

					for (int i=0; i<OriginSkill.Count; i++) {
						OriginSkill data = OriginSkill.GetData(i);
						if (data.Effect.Name == SkillPlayer.Origin.Name) {
							SkillHitDisp = false;
							SkillHitStart = data.Start;
							// First match wins, e.g. Start 0.2 and Duration 0.5 give a window of
							// 0.2 to 0.7.
							SkillHitDuration = SkillHitStart + data.Duration;
							break;
						}
					}
					break;

				case STATE.SKILL_PLAY:
					SkillPlayer.Update();

					SkillHitTime += Time.deltaTime;
					SkillHitDisp = (SkillHitTime > SkillHitStart) && (SkillHitTime < SkillHitDuration);

					if (!SkillPlayer.Playing) {
						SkillPlayer = null;
						Hero.Spine.SetMotion(ID.MOTION.IDLE, true, 0);
						PlayButton.text = "PLAY";
						State = STATE.IDLE;
					}
					break;
			}
		}

		void UpdateHero() {
			HeroNo = SetHeroNo;
			EquipNo = SetEquipNo;

			OriginHero origin = OriginHero.GetData(HeroNo);

			NextHero = new SpineObject(Config.CHARA_DEFAULT_SIZE);

			// The weapon type chooses which of the hero's two prefabs to load; colliders attach to
			// NextHero while it is still loading.
			if (EquipList[EquipNo].Type == origin.Equip1) {
				HeroEquipType = (int)EquipList[EquipNo].Type;
				NextHero.CreateSpine(origin.Prefab1, origin.Color, origin.Color2);
			}
			else if (EquipList[EquipNo].Type == origin.Equip2) {
				HeroEquipType = (int)EquipList[EquipNo].Type;
				NextHero.CreateSpine(origin.Prefab2, origin.Color, origin.Color2);
			}
			else {
				Debug.LogError("HeroPlay error: Equip Type is mismatch. [" +
								EquipList[EquipNo].Type + "=" + origin.Equip1 + " or " + origin.Equip2 + "]");
				return;
			}

			NextHero.WorldPos = Pos;

			CollSkill = new Collider2d(NextHero);
			CollBody = new Collider2d(NextHero);
			CollBody.SetBody();

			CollAttack = new Collider2d(NextHero);
			CollAttack.Set(EquipList[EquipNo]);

			if (NextHero != null) {
				PlayButton.text = "WAIT";
				State = STATE.LOADHERO;
			}
		}

		void EquipListReset() {
			OriginHero origin = OriginHero.GetData(SetHeroNo);
			EquipList.Clear();
			for (int i=0; i<OriginWeapon.Count; i++) {
				OriginWeapon data = OriginWeapon.GetData(i);
				if ((data.Type == origin.Equip1) || (data.Type == origin.Equip2))
				{
					EquipList.Add(data);
				}
			}
			// Back to the first weapon, as old indices mean nothing in the new list.
			SetEquipNo = 0;
		}

		string GetTitle {
			get {
				return "HERO [" + OriginHero.GetData(SetHeroNo).Name + "] + EQUIP [" + ((EquipList.Count > 0)? EquipList[SetEquipNo].Name : "NONE") + "]"; }
		}

		public void OnClickPlay() {
			// Only from IDLE, and only when the selection differs from what is loaded.
			if (State != STATE.IDLE) return;

			if ((HeroNo != SetHeroNo) || (EquipNo != SetEquipNo)) {
				UpdateHero();
				Title.text = GetTitle;
			}
		}

		public void OnClickPrev()
		{
			if (SetHeroNo > 0)
			{
				SetHeroNo--;
				EquipListReset();
				Title.text = GetTitle;
			}
		}

		public void OnClickNext()
		{
			if (SetHeroNo < (OriginHero.Count - 1))
			{
				SetHeroNo++;
				EquipListReset();
				Title.text = GetTitle;
			}
		}

		public void OnClickEquipPrev()
		{
			if (SetEquipNo > 0)
			{
				SetEquipNo--;
				Title.text = GetTitle;
			}
		}
		
		public void OnClickEquipNext()
		{
			if (SetEquipNo < (EquipList.Count - 1))
			{
				SetEquipNo++;
				Title.text = GetTitle;
			}
		}

		public void OnClickAttack() {
			// Below IDLE means INIT or LOADHERO, where Hero may still be null; this relies on the
			// enum order.
			if (State < STATE.IDLE) return;

			// An attack cancels any running skill.
			if (SkillPlayer != null) {
				SkillPlayer.Delete();
				SkillPlayer = null;
			}
			PlayButton.text = "WAIT";
			Hero.Spine.SetMotion(ID.MOTION.ATTACK_01, false, 0);
			State = STATE.ATTACK;
		}

		public void OnClickSkillHitDisp() {
			SkillHitDisp = !SkillHitDisp;
		}

		public void PlaySkill(OriginSkillEffect effect) {
			if (State < STATE.IDLE) return;

			// SKILL_INIT looks up the hit window on the next tick after the skill starts.
			if (Hero != null) {
				PlayButton.text = "WAIT";
				Hero.Spine.SetMotion(ID.MOTION.ATTACK_02, false, 0);
				if (SkillPlayer != null) SkillPlayer.Delete();
				SkillPlayer = Skill.Player.Create(Hero, effect);
				SkillPlayer.Play();
				CollSkill.Set(effect);
				State = STATE.SKILL_INIT;
			}
		}
	}
}
