/*
 * A black full-screen fade. In and Out set a target alpha of 0 or 1 and a rate, and Update steps
 * alpha toward the target and, while alpha is above 0, draws a black square over the screen on the
 * LOADER layer.
 */
using UnityEngine;

namespace Garrimex
{
	//--------------------------------------//
	// 画面全体のフェード (黒)
	//--------------------------------------//
	public static class Fade
	{
		static float alpha_;
		static float target_;
		static float speed_;

		public static void Init()
		{
			alpha_ = target_ = 0;
		}

		// 黒から明ける
		public static void In(float time)
		{
			Start(0, time);
		}

		// 黒にする
		public static void Out(float time)
		{
			Start(1, time);
		}

		// フェード中か
		public static bool Check()
		{
			return alpha_ != target_;
		}

		public static void Update()
		{
			if (alpha_ < target_) {
				// Unscaled time is used, so the fade keeps running when Time.timeScale is 0.
				alpha_ = System.Math.Min(target_, alpha_ + speed_ * Time.unscaledDeltaTime);
			} else if (alpha_ > target_) {
				alpha_ = System.Math.Max(target_, alpha_ - speed_ * Time.unscaledDeltaTime);
			}
			if (alpha_ > 0) {
				Graphic.SetLayer(Layer.LOADER);
				if (Graphic.TargetLayer != null) {
					// The square is centred on the origin and sized ScreenW by ScreenH.
					float w = Graphic.ScreenW * 0.5f, h = Graphic.ScreenH * 0.5f;
					Fig.Square.Disp(new Rect(-w, -h, w * 2, h * 2), new ColorEx(0, 0, 0, (byte)(alpha_ * 255)));
				}
				Graphic.SetLayer(Layer.MAIN);
			}
		}

		static void Start(float target, float time)
		{
			target_ = target;
			// A time of 0 or less jumps straight to the target and leaves speed_ unchanged.
			if (time <= 0) {
				alpha_ = target;
			} else {
				// The rate is in alpha per second: Out(0.5) gives 2, so alpha goes from 0 to 1 in
				// half a second.
				speed_ = 1.0f / time;
			}
		}
	}
}
