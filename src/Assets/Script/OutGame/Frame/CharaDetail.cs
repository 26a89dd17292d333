/*
 * Runs the character detail popup as a step machine that the caller polls once per frame, after
 * first calling Start. Start opens the window and pauses Main. Update then waits for the window to
 * close, sends a level-up request and/or a rank-up request, and applies the rank-up result. It
 * then waits for the evolution event and finally sets Done.
 */
using UnityEngine;

namespace OutFrame
{
	public struct CharaDetail
	{
		private enum Step
		{
			MAIN,
			RESULT,
			EVENT,
			END,
		}

		// メンバ
		private Step step_;
		private HeroData hero_;

		private Popup.CharaDetailWindow detail_win_;
		private Web.ApiHeroLvUp api_lv_up_;

		private Web.ApiHeroRankUp api_rank_up_;
		private Event.Evo event_evo_;

		public bool Done { get; private set; }


		//---------------------------------------------------
		// スタート
		//---------------------------------------------------
		public void Start(HeroData data)
		{
			Done = false;

			hero_ = data;

			Main.Pause = true;
			detail_win_ = new Popup.CharaDetailWindow(data);

			step_ = Step.MAIN;
		}

		//---------------------------------------------------
		// 動作
		//---------------------------------------------------
		public void Update()
		{
			// Each call advances at most one step, in the order MAIN, RESULT, EVENT, END; END has
			// no case, so Done stays true from then on.
			switch(step_)
			{
				// 詳細
				case Step.MAIN:
				if (detail_win_.Done)
				{
					Main.Pause = false;

					if (detail_win_.TotalUp > 0)
					{
						// レベルアップ
						api_lv_up_ = new Web.ApiHeroLvUp(hero_, detail_win_.TotalUp);
					}

					// On evolution, Main is paused again until the rank-up request finishes in
					// RESULT, and the item count is reduced locally when the request is sent.
					if (detail_win_.IsEvo)
					{
						Main.Pause = true;
						// ランクアップ
						ItemData.GetData(hero_.Origin.RevItem).Num -= hero_.Origin.RevItemNum;

						api_rank_up_ = new Web.ApiHeroRankUp(hero_.Id);
					}
					step_ = Step.RESULT;
				}
				break;
				
				// 結果反映
				case Step.RESULT:
				// レベルアップ
				if (api_lv_up_ != null)
				{
					if (api_lv_up_.Done)
					{
						api_lv_up_ = null;
					}
				}
				// ランクアップ反映
				else if (api_rank_up_ != null)
				{
					// Reached only after the level-up request has finished and been cleared, so
					// with both requests the rank-up result is applied second.
					if (api_rank_up_.Done)
					{
						// Popular points are subtracted locally, like the rank-up item in MAIN,
						// and are not read back from the response.
						CommonData.Popular -= hero_.Origin.RevPoint;
						event_evo_ = Event.Evo.Create(hero_);
						HeroData.UpdateData(api_rank_up_.Result.hero);
						api_rank_up_ = null;
						Main.Pause = false;
					}
				}
				else
				{
					step_ = Step.EVENT;
				}
				break;
				
				// 演出
				case Step.EVENT:
				// Without a rank-up no event was created, so this step ends on its first call.
				if (event_evo_ != null)
				{
					if (event_evo_.Done)
					{
						api_rank_up_ = null;
						event_evo_ = null;
					}
				}
				else
				{
					step_ = Step.END;
					Done = true;
				}
				break;
			}
		}
	}
}
