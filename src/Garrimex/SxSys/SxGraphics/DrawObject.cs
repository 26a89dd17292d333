/*
 * Queues draw objects on a layer and replays them with immediate-mode GL after the layer's camera
 * renders. Callers build DrawObject subclasses and call Disp, which appends them to the target
 * LayerObject's singly linked list through Next. In OnPostRender the layer walks that list and
 * calls each Draw. The SetMaterial helpers share static state, so consecutive objects with the
 * same material, texture and pass stay inside one GL.Begin batch. Clear empties the list and drops
 * each object's texture reference.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garrimex
{
	//--------------------------------------//
	// Draw Object
	//--------------------------------------//
	public class DrawObject
	{
		//--- static ---//
		public static bool EndCall = false;
		/// <summary>
		/// Cache of the material, pass and texture last bound; a helper restarts the GL batch only
		/// when one of them changes. EndCall records whether a GL.Begin is still open and must be
		/// closed.
		/// </summary>
		public static Material NowMat;
		public static int NowPass;
		public static Texture NowTex;

		//--- public ---//
		public DrawObject Next;
		public Texture Tex;

		//--- constructor ---//
		public DrawObject() { }

		//--- public function ---//
		public void Disp()
		{
			LayerObject layer = Graphic.TargetLayer;
			// With no target layer the object is not queued and will not be drawn.
			if (layer != null) { layer.Disp(this); }
		}

		public void Clear() { Tex = null; }

		public virtual void Draw() { }

		protected void SetMaterial(Material mat, Texture tex, int pass)
		{
			if (NowMat != mat || NowTex != tex || NowPass != pass) {
				if (EndCall) { GL.End(); }
				EndCall = true;

				NowMat  = mat;
				NowTex  = tex;
				NowPass = pass;

				mat.mainTexture = tex;
				mat.SetPass(pass);
				GL.Begin(GL.QUADS);
			}
		}

		protected void SetMaterial(Material mat, Texture tex, Texture texa, int pass)
		{
			if (NowMat != mat || NowTex != tex || NowTex != texa || NowPass != pass) {
				if (EndCall) { GL.End(); }
				EndCall = true;

				NowMat  = mat;
				NowTex  = tex;
				NowPass = pass;

				mat.mainTexture = tex;
				if (texa != null) { mat.SetTexture("_AlphaTex", texa); }
				mat.SetPass(pass);
				GL.Begin(GL.QUADS);
			}
		}

		protected void SetMaterial(Material mat, int pass)
		{
			if (NowMat != mat || NowPass != pass) {
				if (EndCall) { GL.End(); }
				EndCall = true;

				NowMat  = mat;
				NowTex  = null;
				NowPass = pass;

				mat.SetPass(pass);
				GL.Begin(GL.QUADS);
			}
		}

		protected void SetMaterialLine(Material mat, int pass)
		{
			// Line and mesh batches tag the pass with high bits, so a quad batch with the same
			// material and pass number still counts as a change; for example pass 2 becomes 0x1002
			// here, and SetPass receives 2 again after masking.
			pass |= 0x1000;
			if (NowMat != mat || NowPass != pass) {
				if (EndCall) { GL.End(); }
				EndCall = true;

				NowMat  = mat;
				NowTex  = null;
				NowPass = pass;

				mat.SetPass(pass & 0x0FFF);
				GL.Begin(GL.LINES);
			}
		}

		protected void SetMaterialMesh(Material mat, Texture tex, int pass)
		{
			pass |= 0x2000;
			if (NowMat != mat || NowTex != tex || NowPass != pass) {
				if (EndCall) { GL.End(); }
				// Mesh mode opens no GL.Begin, so EndCall is false and neither the next batch
				// change nor the layer will call GL.End.
				EndCall = false;

				NowMat  = mat;
				NowTex  = tex;
				NowPass = pass;

				mat.mainTexture = tex;
				mat.SetPass(pass & 0x0FFF);
			}
		}

		protected void SetMaterialMesh(Material mat, Texture tex, Texture texa, int pass)
		{
			pass |= 0x2000;
			if (NowMat != mat || NowTex != tex || NowPass != pass) {
				if (EndCall) { GL.End(); }
				EndCall = false;

				NowMat  = mat;
				NowTex  = tex;
				NowPass = pass;

				mat.mainTexture = tex;
				if (texa != null) { mat.SetTexture("_AlphaTex", texa); }
				mat.SetPass(pass & 0x0FFF);
			}
		}

		protected void SetMaterialNull()
		{
			// Closes any open batch and forgets the material, so the next SetMaterial call always
			// binds again.
			if (EndCall) { GL.End();}
			EndCall = false;
			NowMat = null;
		}
	}

	//--------------------------------------//
	// LayerObject
	//--------------------------------------//
	public class LayerObject : MonoBehaviour
	{
		//--- properties ---//
		public Camera Camera { get { return camera_; } }

		//--- private ---//
		DrawObject start_;
		DrawObject now_;

		bool three_d_;
		Camera camera_;

		//--- constructor ---//
		public LayerObject() { }

		//--- public function ---//
		public void Init(Camera cam, bool three_d, Layer layer, int depth, CameraClearFlags flag)
		{
			camera_ = cam;
			cam.backgroundColor = ColorEx.Black;
			cam.clearFlags = flag;
			// The camera renders only the given Unity layer.
			cam.cullingMask = 1 << (int)layer;
			cam.depth = depth;
			three_d_ = three_d;

			Resize();
		}

		public void Resize()
		{
			if (!three_d_) {
				camera_.orthographic = true;
				// In 2D one world unit maps to one unit of ScreenH, centred on the origin.
				camera_.orthographicSize = Graphic.ScreenH * 0.5f;
				camera_.nearClipPlane = -1;
				camera_.farClipPlane = 1;
				camera_.useOcclusionCulling = false;

			} else {
				float z = 1499.9077f;

				camera_.orthographic = false;
				// Vertical field of view in degrees chosen so that the plane at z = 0, a distance
				// z in front of the camera, spans exactly ScreenH units, matching the 2D scale.
				camera_.fieldOfView = Mathf.Atan2(Graphic.ScreenH * 0.5f, z) * 360 / Mathf.PI;
				camera_.nearClipPlane = 1;
				camera_.farClipPlane = 6000.631f;
				transform.position = new Vector3(0, 0, -z);
			}
		}

		public void Clear()
		{
			for (DrawObject obj = start_; obj != null; obj = obj.Next) { obj.Clear(); }
			start_ = now_ = null;
		}

		public void Disp(DrawObject obj)
		{
			// Appends to the tail; Next is reset so a reused object cannot drag a stale chain
			// along.
			if (start_ == null) { start_ = obj; }
			else { now_.Next = obj; }
			now_ = obj;
			obj.Next = null;
		}

		void OnPostRender()
		{ 
			GL.PushMatrix();

			// Reset the shared batch state so the first object always binds its material.
			DrawObject.EndCall = false;
			DrawObject.NowMat = null;

			for (DrawObject obj = start_; obj != null; obj = obj.Next) { obj.Draw(); }
			// Close the batch left open by the final object.
			if (DrawObject.EndCall) { GL.End(); }

			GL.PopMatrix();
		}
	}
}
