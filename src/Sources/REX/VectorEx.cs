using UnityEngine;
using System.Diagnostics;

//=============================================================================
/**
 * vector拡張
 */
//=============================================================================
namespace Garrimex {
public static class VectorEx {
/**
 * スプライン曲線計算
 */
	public static void Spline(this ref Vector3 v, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float r)
	{
		float rr  = r*r;
		float rrr = rr*r;
		float trc = 1.0f-r;
		float f1  = trc*trc*trc*0.16666667f;
		float f2  = rrr*0.5f-rr+0.66666667f;
		float f3  = (-rrr+rr+r+0.33333334f)*0.5f;
		float f4  = rrr*0.16666667f;
		v.x = p0.x * f1 + p1.x * f2 + p2.x * f3 + p3.x * f4;
		v.y = p0.y * f1 + p1.y * f2 + p2.y * f3 + p3.y * f4;
		v.z = p0.z * f1 + p1.z * f2 + p2.z * f3 + p3.z * f4;
	}

// ベクトル変換
	public static void	Apply(this ref Vector4 a, ref Matrix4x4 m) {		
		var b = a;
		a.x = m[0,0]*b.x + m[1,0]*b.y + m[2,0]*b.z + m[3,0]*b.w;
		a.y = m[0,1]*b.x + m[1,1]*b.y + m[2,1]*b.z + m[3,1]*b.w;
		a.z = m[0,2]*b.x + m[1,2]*b.y + m[2,2]*b.z + m[3,2]*b.w;
		a.w = m[0,3]*b.x + m[1,3]*b.y + m[2,3]*b.z + m[3,3]*b.w;
	}

	public static void	Apply(this ref Vector3 a, ref Matrix4x4 m) {		// 行列(0)
		var b = a;
		a.x = m[0,0]*b.x + m[1,0]*b.y + m[2,0]*b.z + m[3,0];
		a.y = m[0,1]*b.x + m[1,1]*b.y + m[2,1]*b.z + m[3,1];
		a.z = m[0,2]*b.x + m[1,2]*b.y + m[2,2]*b.z + m[3,2];
	}

	public static void	Apply0(this ref Vector3 a, ref Matrix4x4 m) {		// 行列(0)(回転行列)
		var b = a;
		a.x = m[0,0]*b.x + m[1,0]*b.y + m[2,0]*b.z;
		a.y = m[0,1]*b.x + m[1,1]*b.y + m[2,1]*b.z;
		a.z = m[0,2]*b.x + m[1,2]*b.y + m[2,2]*b.z;
	}

#if SX_DEBUG_LOG
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Log(this Vector4 a, string str = "") { $"{str}(x,y,z,w)=({a.x},{a.y},{a.z},{a.w})".Log(); }
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Disp(this Vector4 a, string str = "") { $"{str}(x,y,z,w)=({a.x},{a.y},{a.z},{a.w})".Disp(); }
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Log(this Vector3 a, string str = "") { $"{str}(x,y,z)=({a.x},{a.y},{a.z})".Log(); }
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Disp(this Vector3 a, string str = "") { $"{str}(x,y,z)=({a.x},{a.y},{a.z})".Disp(); }
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Log(this Vector2 a, string str = "") { $"{str}(x,y)=({a.x},{a.y})".Log(); }
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Disp(this Vector2 a, string str = "") { $"{str}(x,y)=({a.x},{a.y})".Disp(); }
#else
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Log(this Vector4 a, string str = "") { }
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Disp(this Vector4 a, string str = "") { }
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Log(this Vector3 a, string str = "") { }
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Disp(this Vector3 a, string str = "") { }
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Log(this Vector2 a, string str = "") { }
	[Conditional("UNITY_EDITOR"), Conditional("SX_DEBUG"), Conditional("SX_DEBUG_LOG")]
	public static void	Disp(this Vector2 a, string str = "") { }
#endif
}
}
