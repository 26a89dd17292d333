/*
 * Timed shop boosts. Each Base counts its remaining seconds down in real time and ends itself at
 * zero. The two subclasses set a shared multiplier in CommonData when started and put it back to 1
 * when ended. System holds one instance of each, creates them in Init, ticks both in Update and
 * starts the matching one from a server result.
 */
using UnityEngine;

namespace ShopEffect
{
	// 時間制限のあるショップの効果
	public class Base
	{
		private float time_;			// 残り時間 (秒)

		public bool Active { get; private set; }

		// 残り秒数
		public int Second
		{
			// Rounds up, so 2.3 seconds left shows as 3 and the display reaches 0 only when the
			// effect ends.
			get { return (int)Mathf.Ceil(this.time_); }
		}

		internal virtual void SetActive(int rate, int time)
		{
			this.time_ = time;
			this.Active = true;
		}

		internal virtual void End()
		{
			this.time_ = 0f;
			this.Active = false;
		}

		// 時間を進め、切れたら効果を終える
		internal void Update()
		{
			if (!this.Active)
			{
				return;
			}
			// Unscaled time, so the countdown runs at real speed whatever Time.timeScale is.
			this.time_ -= Time.unscaledDeltaTime;
			if (this.time_ <= 0f)
			{
				this.End();
			}
		}
	}

	// つばさ: ゲームの経過速度アップ
	public class GameSpeedUp : Base
	{
		internal override void SetActive(int rate, int time)
		{
			base.SetActive(rate, time);
			// rate is a percentage bonus: rate 50 gives (50 + 100) * 0.01 = 1.5.
			CommonData.ShopGameSpeedRate = (rate + 100f) * 0.01f;
			Main.ChangeSpeed();
		}

		internal override void End()
		{
			base.End();
			CommonData.ShopGameSpeedRate = 1f;
			Main.ChangeSpeed();
		}
	}

	// スター: 人気度獲得アップ
	public class PopularUp : Base
	{
		internal override void SetActive(int rate, int time)
		{
			base.SetActive(rate, time);
			CommonData.PopularBonusRate = (rate + 100f) * 0.01f;
		}

		internal override void End()
		{
			base.End();
			CommonData.PopularBonusRate = 1f;
		}
	}

	public class System
	{
		// サーバーの効果番号 (ResultShopEffectData.mode)
		private const int MODE_STAR = 1;
		private const int MODE_WINGS = 2;

		private static Base star_;
		private static Base wings_;

		public static void Init()
		{
			star_ = new PopularUp();
			wings_ = new GameSpeedUp();
		}

		public static void OnDestroy()
		{
			star_ = null;
			wings_ = null;
		}

		public static void Update()
		{
			// Init must have run first; both fields are null after OnDestroy.
			star_.Update();
			wings_.Update();
		}

		// ショップの商品の種類から効果を取得 (効果のない商品は null)
		public static Base GetObject(ID.SHOP_MODE mode)
		{
			switch (mode)
			{
				case ID.SHOP_MODE.SPM_POPULARUY:
					return star_;
				case ID.SHOP_MODE.SPM_SPEED:
					return wings_;
				default:
					return null;
			}
		}

		// サーバーから受け取った効果を開始する
		public static void SetActive(Web.Api.ResultShopEffectData item)
		{
			// Modes other than 1 and 2 are ignored; starting an effect that is already running
			// replaces its remaining time instead of adding to it.
			switch (item.mode)
			{
				case MODE_STAR:
					star_.SetActive(item.rate, item.time);
					break;
				case MODE_WINGS:
					wings_.SetActive(item.rate, item.time);
					break;
			}
		}
	}
}
