/*
 * Draws the three-layer scrolling background as quads textured from one atlas, and follows the
 * heroes horizontally. SetAtlas starts an asynchronous load plus a coroutine that attaches the
 * texture once it is ready. While InGame is playing and not paused, Update aims at the heroes'
 * average x and eases the drawn position toward it. It shifts each layer's UVs at that layer's own
 * rate and moves the Spine camera to match. Start must run before InitX or Update, because it
 * creates the meshes they write to.
 */
using UnityEngine;

/*! @ingroup VitalizeGirl
    @addtogroup InGame
    @{
*/

/// <summary>INポータンバック処理</summary>
public class InGameBG : MonoBehaviour
{
    public GameObject MeshBack;
    public GameObject MeshMain;
    public GameObject MeshFront;

    /// <summary>メッシュの縦横</summary>
    const float W = 1080.0f;
    const float H = 768.0f;
    const float BACK_H = 512.0f;
    const float MAIN_H = 768.0f;

    /// <summary>UVの倍率</summary>
    const float TEX_W = 1.0f / 2048;
    const float TEX_H = 1.0f / 2048;

    /// <summary>アトラスポインタ</summary>
    Garrimex.Atlas bg_atlas_;

    /// <summary>メッシュデータワーク</summary>
    MeshData mesh_back_;

    /// <summary>メッシュデータワーク</summary>
    MeshData mesh_main_;

    /// <summary>メッシュデータワーク</summary>
    MeshData mesh_front_;

    /// <summary>位置（ピクセルで増減）</summary>
    float x_;

    /// <summary>目標位置</summary>
    public float X { get; private set; }

    /// <summary>位置を初期化</summary>
    public void InitX()
    {
        X = x_ = 0.0f;
        SetUv();
        // The camera sits at x -540 when x_ is 0, the same offset Update applies.
        SpineManager.Camera.x = -540;
    }

    /// <summary>アトラスセット（重複チェックはAtlasManagerがしてくれる）</summary>
    public void SetAtlas(Id.Atlas id)
    {
        Garrimex.Atlas atlas = Loader.Atlas.LoadAsync(id);
        // A repeat call that returns the atlas already held starts no second coroutine.
        if (atlas != bg_atlas_)
        {
            bg_atlas_ = atlas;
            StartCoroutine(Load());
        }
    }

    /// <summary>背景の準備完了</summary>
    public bool Ready
    {
        get
        {
            // False until an atlas has been set and has finished loading.
            return (bg_atlas_ != null) ? bg_atlas_.Ready : false;
        }
    }

    /// <summary>背景のデータ準備</summary>
    System.Collections.IEnumerator Load()
    {
        //! リソースロード待ち
        while (!Ready)
        {
            yield return null;
        }
        //! リピート設定
        bg_atlas_.Repeat = true;
        //! 各レイヤーにアトラスをセット
        mesh_back_.SetAtlas(bg_atlas_);
        // MeshData is a struct held in fields, so these calls change the stored layers in place.
        mesh_main_.SetAtlas(bg_atlas_);
        mesh_front_.SetAtlas(bg_atlas_);
    }

    /// <summary>開始</summary>
    void Start()
    {
        // Each quad has its left edge at -540 and a width of 1080. Its starting UVs equal what
        // SetUv produces when x_ is 0.
        mesh_back_.Init(MeshBack, -540, -128, W, BACK_H);
        mesh_back_.SetUv(0.0f, 0.75f, 540.0f / 1024.0f, 0.25f);
         
        mesh_main_.Init(MeshMain, -540, -384, W, MAIN_H);
        mesh_main_.SetUv(1.0f * TEX_W * 0.0f, 0.3750f, 540.0f / 1024.0f, 0.375f);
        
        mesh_front_.Init(MeshFront, -540, -384, W, MAIN_H);
        mesh_front_.SetUv(1.0f * TEX_W * 0.0f, 0.0000f, 540.0f / 1024.0f, 0.375f);
    }

    /// <summary>更新</summary>
    void Update()
    {
        if (!InGame.Playing || InGame.Pause)
        {
            return;
        }

        int num = 0;
        float pos = 0;
        foreach (CharacterHero hero in InGame.HeroList)
        {
            if (!hero.Playing)
            {
                continue;
            }
            pos += hero.WorldPos.x;
            ++num;
        }
        //! 平均値から目標値を設定する
        if (num > 0)
        {
            // The target is the mean x of playing heroes minus BG_CAMERA_CENTER, floored at 0 so
            // the view never scrolls left of the start. With no playing hero the previous target
            // stays.
            pos = pos / num - Config.BG_CAMERA_CENTER;
            if (pos < 0)
            {
                pos = 0;
            }
            X = pos;
        }

        //! 位置設定
        if (X != x_)
        {
            // Each frame moves a share of the gap proportional to frame time, so the motion slows
            // as it closes. For example, a gap of 100 at deltaTime 0.016 moves 1.6 px.
            float diff = (X - x_) * Time.deltaTime;
            //! ぎりぎりなので直接設定（止まってるように見えないように）
            if (-0.1f < diff && diff < 0.1f)
            {
                // Steps smaller than 0.1 px snap to the target, so motion ends instead of
                // creeping.
                x_ = X;
            }
            else
            {
                x_ += diff;
            }
            SetUv();

            //! カメラ位置設定
            SpineManager.Camera.x = -x_ - 540;
        }
    }

    /// <summary>UVを設定</summary>
    void SetUv()
    {
        // The UV offset is x_/2048. The back and front layers scale it by their rates for
        // parallax, while the main layer follows 1:1. The offset is not wrapped here and keeps
        // growing as x_ rises.
        mesh_back_.SetUv(1.0f * TEX_W * x_ * Config.BG_BACK_SCROLL_RATE, 0.7500f, 540.0f / 1024.0f, 0.25f);
        mesh_main_.SetUv(1.0f * TEX_W * x_, 0.3750f, 540.0f / 1024.0f, 0.375f);
        mesh_front_.SetUv(1.0f * TEX_W * x_ * Config.BG_FRONT_SCROLL_RATE, 0.0f, 540.0f / 1024.0f, 0.375f);
    }

    /// <summary>メッシュ用三角形</summary>
    static int[] tri_ = new int[]
    {
        0,1,2, 2,3,0,
    };

    /// <summary>メッシュ情報</summary>
    struct MeshData
    {
        /// <summary> 頂点 </summary>
        Vector3[] vert_;

        /// <summary> UV </summary>
        Vector2[] uv_;

        /// <summary> マテリアル </summary>
        Material mat_;

        /// <summary> 頂点 </summary>
        Mesh mesh_;

        /// <summary>初期化</summary>
        public void Init(GameObject go, float x, float y, float w, float h)
        {
            //! アスペクトを合わせる
            vert_ = new Vector3[4];
            // Corners 0 to 3 are (x,y), (x+w,y), (x+w,y+h) and (x,y+h), all scaled by 1.5; tri_
            // joins them into two triangles.
            vert_[0].x = vert_[3].x = 1.5f * x;
            vert_[1].x = vert_[2].x = 1.5f * (x + w);
            vert_[0].y = vert_[1].y = 1.5f * y;
            vert_[2].y = vert_[3].y = 1.5f * (y + h);

            vert_[0].z = vert_[1].z = vert_[2].z = vert_[3].z = 749.954f;

            uv_ = new Vector2[4];

            MeshRenderer renderer = go.GetComponent<MeshRenderer>();
            // Reading MeshRenderer.material gives this renderer its own material instance, so
            // setting the texture affects only this layer.
            mat_ = renderer.material;

            MeshFilter mf = go.GetComponent<MeshFilter>();
            mesh_ = new Mesh();
            mesh_.vertices = vert_;
            mesh_.uv = uv_;
            mesh_.triangles = tri_;
            mf.mesh = mesh_;
        }

        /// <summary>UVを設定する</summary>
        public void SetUv(float x, float y, float w, float h)
        {
            // Needs Init first, because uv_ and mesh_ are created there. The array is reassigned
            // to the mesh so the change takes effect.
            uv_[0].x = uv_[3].x = x;
            uv_[1].x = uv_[2].x = x + w;
            uv_[0].y = uv_[1].y = y;
            uv_[2].y = uv_[3].y = y + h;
            mesh_.uv = uv_;
        }
        
        /// <summary>アトラスセット</summary>
        public void SetAtlas(Garrimex.Atlas atlas)
        {
            // Uses the atlas's first page for colour, and puts its alpha texture into the shader's
            // _AlphaTex property.
            mat_.mainTexture = atlas[0].Tex;
            mat_.SetTexture("_AlphaTex", atlas[0].TexA);
        }
    }
}
