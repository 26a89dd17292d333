/*
 * Holds one script character slot: its OriginHero data and its SpineController.
 */
namespace Script
{
	// スクリプトに登場するキャラ（Data.Chara の枠）
	public struct Chara
	{
		public OriginHero Hero;

		public SpineController Spine;
	}
}
