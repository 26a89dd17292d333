/*
 * Hooks for offscreen drawing; both bodies are empty, so calling them does nothing.
 */
namespace Garrimex
{
	//--------------------------------------//
	// オフスクリーン描画
	//--------------------------------------//
	public static class Offscreen
	{
		public static void Init()
		{
		}

		public static void Update()
		{
		}
	}
}
