/*
 * Persists local settings and a few session values through PlayerPrefs. Load reads party slots,
 * the out-game tab, play time and the kill count. LoadOption applies the saved BGM, SE and
 * language settings, then loads sort settings. Save and the two SaveOption overloads write these
 * values back. Sort settings are delegated to SortData, which Init sets up before loading so its
 * arrays exist.
 */
using UnityEngine;

/// <summary>
/// セーブデータ
/// </summary>
public static class SaveData {

    private const string PARTYID = "Player";
    private const string GAMETAB = "OutGameTab";
    private const string PLAYTIME = "PlaySec";
    private const string BGMVOLUME = "BGM_Flag";
    private const string SEVOLUME = "SE_Flag";
    private const string LANGUAGE = "Language";
    private const string KILLNUM = "Kill_Num";
    public static string TUTORIAL = "Tutorial";

    public static int[] PartyId = new int[Config.PLAYER_MAX];
    public static int OutGameTab;
    public static float PlaySec;
    public static int KillNum;


    /// <summary>
    /// 初期化
    /// </summary>
    public static void Init() {
        SortData.Init();
        // バッファクリアする為、セーブからロード
        Load();
        LoadOption();
    }

    public static void OnDestroy() {
        SortData.OnDestroy( );
    }
    /// <summary>
    /// ロード
    /// </summary>
    public static void Load() {
        // ローカルセーブデータの参照
        for (int i = 0; i < Config.PLAYER_MAX; i++) {
            // Party slots are stored one key per slot, the prefix followed by the slot number, and
            // default to 0 when absent.
            PartyId[i] = PlayerPrefs.GetInt( PARTYID + i, 0 );
        }
        OutGameTab = PlayerPrefs.GetInt(GAMETAB, 0);
        PlaySec = PlayerPrefs.GetFloat(PLAYTIME, 0.0f);
        // The stored kill count is also copied into CommonData.Kill, so the session counter
        // resumes from the saved value.
        KillNum = CommonData.Kill = PlayerPrefs.GetInt(KILLNUM, 0);
    }

    /// <summary>
    /// ロード
    /// </summary>
    public static void LoadOption() {
        // ローカルセーブデータの参照
        int bgm = PlayerPrefs.GetInt(BGMVOLUME, 0);
        int se = PlayerPrefs.GetInt(SEVOLUME, 0);
        string lang = PlayerPrefs.GetString(LANGUAGE, Application.systemLanguage.ToString() );
        // A stored flag of 1 means on; anything else mutes, including the default 0 when no key
        // exists. On gives volume 0.8 for BGM and 0.3 for SE.
        Garrimex.Bgm.Volume = ( ( bgm == 1 ) ? 0.8f : 0.0f );
        Garrimex.Se.Volume = ( ( se == 1 ) ? 0.3f : 0.0f );
        CommonData.SetLanguage( lang );
        SortData.Load();
    }

    /// <summary>
    /// セーブ
    /// </summary>
    /// <param name="save">セッションセーブデータの保存もするか</param>
    public static void Save( bool save = true) {
        for( int i = 0; i < Config.PLAYER_MAX; i++) {
           PlayerPrefs.SetInt( PARTYID + i, PartyId[i] );
        }
        PlayerPrefs.SetInt( GAMETAB, OutGameTab );
        PlayerPrefs.SetFloat( PLAYTIME, PlaySec);
        // With save false, the kill count is neither refreshed from CommonData nor written. Party,
        // tab, play time and sort settings are always written.
        if ( save ) {
            KillNum = CommonData.Kill;
            PlayerPrefs.SetInt(KILLNUM, KillNum);
        }
        SortData.Save();
    }

    public static void SaveOption( int bgm, int se, string lang, bool update ) {
        PlayerPrefs.SetInt( BGMVOLUME, bgm );
        PlayerPrefs.SetInt( SEVOLUME, se );
        PlayerPrefs.SetString( LANGUAGE, lang );
        if ( update ) {
            Garrimex.Bgm.Volume = ( ( bgm == 1 ) ? 0.8f : 0.0f );
            Garrimex.Se.Volume = ( ( se == 1 ) ? 0.3f : 0.0f );
            CommonData.SetLanguage( lang );
        }
    }

    public static void SaveTutorial( Popup.TutorialWindow.Type type ) {
        // Each tutorial type gets its own key, the prefix plus the type name, set to 1.
        PlayerPrefs.SetInt( TUTORIAL + type.ToString(), 1 );
    }

    public static void SaveOption() {
        int bgm = 0 ;
        int se = 0 ;
        string lang = CommonData.Language.ToString();

        // Volumes are turned back into on/off flags, so any volume above zero saves as 1. update
        // is false because these settings are already in effect.
        if ( Garrimex.Bgm.Volume > 0.0f ) {
            bgm = 1;
        }
        if ( Garrimex.Se.Volume > 0.0f ) {
            se = 1;
        }
        SaveOption( bgm, se, lang, false );
    }

    /// <summary>
    /// 編成を初期化
    /// </summary>
    public static void InitParty() {
        for( int i = 0; i < Config.PLAYER_MAX; i++ ) {
            // Stored slots are reset only where their key exists, while every slot in memory is
            // set to 0.
            if ( PlayerPrefs.HasKey( PARTYID + i ) ) {
                PlayerPrefs.SetInt( PARTYID + i, 0 );
            }
            PartyId[i] = 0;
        }
    }
	
}
