/*
 * Extension helpers for GameObject. Delete destroys only objects that still exist, SetParent links
 * transforms only when both objects exist, and Create builds a new GameObject and returns the
 * component of the given type added to it.
 */
using UnityEngine;

//=============================================================================
/**
 * UnityEx
 */
//=============================================================================
namespace Garrimex {
public static class UnityEx {
	/// <summary>
	/// オブジェクトの廃棄
	/// </summary>
	public static void	Delete(this GameObject go) {
		// Unity's bool conversion is false for destroyed objects, so an already destroyed object
		// is skipped; Destroy itself takes effect at the end of the frame.
		if( (go!=null) && ((bool)go) ) {
			UnityEngine.Object.Destroy(go);
		}
	}
	
	/// <summary>
	/// オブジェクトの階層構造化
	/// </summary>
	public static void SetParent(this GameObject go, GameObject parent) {
		// If either object is null or destroyed, nothing happens; otherwise the child keeps its
		// world position, as SetParent does by default.
		if( go && parent ) {
			go.transform.SetParent(parent.transform);
		}
	}
	
	//-------------------------------------------------------------------------
	// ゲームオブジェクトの生成	( 名前と同じコンポーネントを自動付加 )
	// example:  var mm = Create<MonsterMove>( "MonsterMove" );
	//-------------------------------------------------------------------------
	public static TYPE Create<TYPE>() where TYPE : Component {
		// The object is named after the type, so Create<Camera>() gives an object named "Camera".
		GameObject go = new GameObject(typeof(TYPE).Name);
		return go.AddComponent<TYPE>();
	}
	public static TYPE Create<TYPE>(string name) where TYPE : Component {
		GameObject go = new GameObject(name);
		return go.AddComponent<TYPE>();
	}
}
}
