/*
 * Debug console hooks with empty bodies; because of [Conditional("SX_DEBUG")], calls to them are
 * omitted unless the calling build defines SX_DEBUG.
 */
using UnityEngine;
using System.Diagnostics;
using Garrimex;

public class DebugConsole : MonoBehaviour
{
	public delegate void DebugOnGUI();
	
	[Conditional("SX_DEBUG")]
	public static void Set(string name, DebugOnGUI ongui, bool inwindow = true) {
	}
	
	[Conditional("SX_DEBUG")]
	public static void Clear(string name) {
	}
	
	[Conditional("SX_DEBUG")]
	public static void Create() {
	}
	
	[Conditional("SX_DEBUG")]
	public static void ClearAll() {
	}
}
