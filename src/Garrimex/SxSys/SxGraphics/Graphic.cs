/*
 * Sets up the virtual screen and the drawing layers. Init works out the virtual height for a
 * 1080-wide screen, creates one material per Attribute value plus mask and text materials, and
 * builds six layer cameras. At the start of each frame Update empties every layer's draw list and
 * points drawing back at MAIN. Callers pick another layer with SetLayer before drawing, and
 * TargetLayer holds the chosen layer.
 */
using UnityEngine;

namespace Garrimex
{
	//--------------------------------------//
	// 描画管理 (レイヤーごとのカメラ、マテリアル、仮想画面)
	//--------------------------------------//
	public static class Graphic
	{
		public const float ScreenW = 1080f;

		public static int AddPass;
		public static Material MatMask;
		public static Material MatText;
		public static Material[] MatTable;

		/// <summary>
		/// Set in Init from the device's aspect ratio: a 1080x1920 device gives 1920, and a
		/// 1125x2436 device gives 1080 * 2436 / 1125 = 2338.56.
		/// </summary>
		public static float ScreenH { get; private set; }
		public static LayerObject TargetLayer { get; private set; }

		static LayerObject[] layer_ = new LayerObject[32];

		public static void Init()
		{
			// 横 1080 に合わせた仮想画面の高さ
			ScreenH = ScreenW * Screen.height / Screen.width;

			MatTable = new Material[System.Enum.GetValues(typeof(Attribute)).Length];
			for (int i = 0; i < MatTable.Length; i++) {
				// Shader names come from the Attribute names, so MatTable[i] belongs to the
				// attribute whose value is i; the enum needs the values 0 to n-1, each with a
				// matching shader.
				MatTable[i] = new Material(Shader.Find("Garrimex/" + (Attribute)i));
			}
			MatMask = new Material(Shader.Find("Garrimex/Mask"));
			MatText = new Material(Shader.Find("Garrimex/Text"));

			Mask.Init(false);
			Sprite.Init();
			Text.Init();

			// Only BACK clears its camera to a solid colour; the layers at higher depths draw over
			// it without clearing.
			CreateLayer(Layer.BACK, 0, CameraClearFlags.SolidColor, false);
			CreateLayer(Layer.MAIN, 1, CameraClearFlags.Nothing, false);
			CreateLayer(Layer.FRONT, 2, CameraClearFlags.Nothing, false);
			CreateLayer(Layer.EVENT, 3, CameraClearFlags.Nothing, false);
			CreateLayer(Layer.ICON, 4, CameraClearFlags.Nothing, false);
			CreateLayer(Layer.DIALOG, 5, CameraClearFlags.Nothing, false);
			SetLayer(Layer.MAIN);
		}

		// フレームの始め: 前のフレームの描画リストを消す
		public static void Update()
		{
			foreach (var layer in layer_) {
				if (layer != null) layer.Clear();
			}
			Sprite.Update();
			Text.Update();
			AddPass = 0;
			SetLayer(Layer.MAIN);
		}

		public static void UpdateAfter()
		{
			Text.UpdateAfter();
		}

		public static void SetLayer(Layer layer)
		{
			// A layer that was never created, or was removed by DeleteLayer, leaves TargetLayer
			// null.
			TargetLayer = layer_[(int)layer];
		}

		public static void CreateLayer(Layer layer, int depth, CameraClearFlags flag, bool three_d)
		{
			var go = new GameObject("Layer" + layer);
			Object.DontDestroyOnLoad(go);
			var cam = go.AddComponent<Camera>();
			var obj = go.AddComponent<LayerObject>();
			obj.Init(cam, three_d, layer, depth, flag);
			layer_[(int)layer] = obj;
		}

		public static void DeleteLayer(Layer layer)
		{
			var obj = layer_[(int)layer];
			if (obj != null) {
				Object.Destroy(obj.gameObject);
				layer_[(int)layer] = null;
			}
		}

		// 端末の画面座標 (左下原点) を仮想画面座標 (中心原点、上が +) にする
		public static void ChangePositionOriginalToVirtual(ref float x, ref float y)
		{
			// Example on a 1080x1920 device: the point (0, 0) becomes (-540, -960), and (540, 960)
			// becomes (0, 0).
			x = x * ScreenW / Screen.width - ScreenW * 0.5f;
			y = y * ScreenH / Screen.height - ScreenH * 0.5f;
		}
	}
}
