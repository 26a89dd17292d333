/*
 * Picks a battle background atlas for each ten-floor area. The choice comes from a fixed-seed
 * random sequence, so the same areas get the same backgrounds after every Init, which must run
 * before GetAtlasId.
 */
using Id;
using System.Collections.Generic;
using UnityEngine;
using System;

public static class BgData
{
	private static List<byte>	bg_list_;
	private static System.Random bg_rand_;
	public static Id.Atlas GetAtlasId(int floor)
	{
		OriginBgBattle[] bgs = OriginBgBattle.GetList ();
		int area = FloorData.GetArea (floor);
		// The list grows only when needed, up to the area's index. Floor 25 is area 2, so three
		// entries must exist.
		while (area >= bg_list_.Count) {
			byte data = (byte)bg_rand_.Next (bgs.Length);
			// A draw equal to the previous area's background is rejected, so neighbouring areas
			// differ unless only one background exists.
			if (bgs.Length == 1 || bg_list_[bg_list_.Count-1] != data) {
				bg_list_.Add (data);
			}
		}
		return (Id.Atlas)bgs [bg_list_[area]].AtlasID;
	}
	public static void Init()
	{
		OriginBgBattle[] bgs = OriginBgBattle.GetList ();
		bg_rand_ = new System.Random (1312);
		bg_list_ = new List<byte> ();
		bg_list_.Add((byte)bg_rand_.Next (bgs.Length));
	}
	public static void OnDestroy()
	{
		bg_list_.Clear();
		bg_rand_ = null;
	}
}
