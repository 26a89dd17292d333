/*
 * Holds the four asset kind numbers, which AssetManager.Type repeats, and fixed path lists for
 * PkgAe, atlas, bytes, sound effect and music assets. readonly fixes only the array references;
 * their elements can still be assigned.
 */
using Garrimex;

public static class Data {
	public const int ASSET_ATLAS = 0;
	public const int ASSET_PREFAB = 1;
	public const int ASSET_AE = 2;
	public const int ASSET_BYTES = 3;

	public readonly static string[] PkgAeList = {
	"PkgAe/Connection",
	"PkgAe/Download",
	"PkgAe/LoadScreen",
	"PkgAe/SysWindow_01",
	"PkgAe/SysWindow_02",
	"PkgAe/Terms",
	};

	public readonly static string[] PkgAtlasList = {
	"PkgAtlas/Connection",
	"PkgAtlas/Download",
	"PkgAtlas/LoadScreen",
	"PkgAtlas/SysWindow",
	"PkgAtlas/Terms",
	};

	public readonly static string[] PkgBytesList = {
	"PkgBytes/UserText",
	};

	/// <summary>
	/// The 35 entries run 01 to 35 in order, so index i holds number i + 1.
	/// </summary>
	public readonly static string[] SeList = {
	"Se/youtobe_se_01",
	"Se/youtobe_se_02",
	"Se/youtobe_se_03",
	"Se/youtobe_se_04",
	"Se/youtobe_se_05",
	"Se/youtobe_se_06",
	"Se/youtobe_se_07",
	"Se/youtobe_se_08",
	"Se/youtobe_se_09",
	"Se/youtobe_se_10",
	"Se/youtobe_se_11",
	"Se/youtobe_se_12",
	"Se/youtobe_se_13",
	"Se/youtobe_se_14",
	"Se/youtobe_se_15",
	"Se/youtobe_se_16",
	"Se/youtobe_se_17",
	"Se/youtobe_se_18",
	"Se/youtobe_se_19",
	"Se/youtobe_se_20",
	"Se/youtobe_se_21",
	"Se/youtobe_se_22",
	"Se/youtobe_se_23",
	"Se/youtobe_se_24",
	"Se/youtobe_se_25",
	"Se/youtobe_se_26",
	"Se/youtobe_se_27",
	"Se/youtobe_se_28",
	"Se/youtobe_se_29",
	"Se/youtobe_se_30",
	"Se/youtobe_se_31",
	"Se/youtobe_se_32",
	"Se/youtobe_se_33",
	"Se/youtobe_se_34",
	"Se/youtobe_se_35",
	};

	public readonly static string[] BgmList = {
	"Bgm/youtobe_bgm_01",
	"Bgm/youtobe_bgm_01b",
	};
}
