 /*
  * Manages one particle effect instance built from a prefab. Play only records the parent and
  * facing; later Update calls do the work in stages. The first Update after the prefab is ready
  * instantiates the object and applies SortingOrder to every particle renderer. The next Update
  * parents, activates, scales and starts the particles, and later ones wait until no particle
  * system is playing, at which point Stop destroys the object. Because Stop discards the instance,
  * every Play builds a new one from the prefab.
  */
 using UnityEngine;

namespace Skill {

	/// <summary>
	/// 必殺エフェクト１つ分
	/// </summary>
	public class Effect
	{
		private Garrimex.Prefab   prefab_;                    // 必殺エフェクト用
        private GameObject  go_;                        // 必殺エフェクト
        private GameObject  parent_;                    // 親
        private ParticleSystem[] particle_list_;        // パーティクル

        // 再生
        public bool Playing { get; private set; }

        // 再生開始
        private bool start_;				                

        // 向き
        private float front_;

        /// <summary>
        /// パーティクルの描画順
        /// </summary>
        public int SortingOrder = 1000;

        /// <summary>
        /// Loading starts here, and Update waits for prefab_.Ready before instantiating.
        /// </summary>
        private Effect(Id.Prefab id)
        {
            // ロード
            prefab_ = Loader.Prefab.Load(id);

            Playing = false;
        }

        /// <summary>
        /// 作成
        /// </summary>
        /// <param name="prefab">必殺エフェクト用プレハブ</param>
        public static Effect Create(Id.Prefab prefab)
        {
            //--------------------------------
            return new Effect(prefab);
        }

        /// <summary>
        /// 削除
        /// </summary>
        public void Delete()
        {
            // Stop cleans up only while playing, so go_ is destroyed here as well for the stopped
            // case.
            Stop();

            if (go_ != null) {
                Garrimex.UnityEx.Delete(go_);
                go_ = null;
            }
            particle_list_ = null;

            prefab_ = null;
        }

        /// <summary>
        /// 再生
        /// </summary>
        /// <param name="parent">エフェクトをぶら下げる親機</param>
        public void Play(GameObject parent, float front = 1f)
        {
            // Nothing is created yet; the effect appears only after at least two Update calls.
            front_ = front;
            parent_ = parent;
            start_ = false;
            Playing = true;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            //--------------------------------
            if (Playing) {
                Playing = false;

                parent_ = null;

                if (go_ != null) {
                    Garrimex.UnityEx.Delete(go_);
                    go_ = null;
                }
                particle_list_ = null;
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            //--------------------------------
            if (Playing) {

                // プレハブ作成
                if (go_ == null) {
                    // Until the prefab is ready, each Update returns without creating anything.
                    if (prefab_.Ready) {
                        //--------------------------------
                        // 必殺エフェクトのプレハブが出来たら作成
                        go_ = prefab_.GetObject();

                        //--------------------------------
                        // エフェクトのゲームオブジェクトだけ作成して待機させておく
                        particle_list_ = go_.GetComponentsInChildren<ParticleSystem>();

                        //--------------------------------
                        // パーティクルを前に移動
                        foreach (var p in particle_list_) {
                            var render = p.GetComponent<Renderer>();
                            // SortingOrder is read only at this point, so changing it after
                            // instantiation does not reach the renderers.
                            render.sortingOrder = SortingOrder;
                        }
                    }
                }
                else if (start_ == false) {
                    //--------------------------------
                    // エフェクトの準備ができたら、最初の１回だけ親にする
                    start_ = true;

                    // ひも付け
                    Garrimex.UnityEx.SetParent(go_, parent_);
                    // parent_ is needed only once, so the reference is dropped after parenting.
                    parent_ = null;

                    // エフェクトのゲームオブジェクト起動(一旦、非アクティブなので、ここで起動)
                    go_.SetActive(true);

                    //--------------------------------
                    // ローカル座標と向きの設定
                    go_.transform.localPosition = Vector3.zero;
                    // An X scale of front_ (1 unless the caller passed another value) mirrors the
                    // effect under its parent.
                    go_.transform.localScale = new Vector3(front_, 1f, 1f);

                    //--------------------------------
                    // パーティクル開始
                    foreach (var p in particle_list_) {
                        p.Play();
                    }
                }
                else {
                    //--------------------------------
                    // エフェクト終了チェック

                    // パーティクルが１つでも再生状態で終了待ち
                    foreach (var p in particle_list_) {
                        // The effect ends on the first Update in which none of its particle
                        // systems is playing; with no particle systems at all, that is the very
                        // next Update.
                        if (p.isPlaying) {
                            return;
                        }
                    }

                    Stop();
                }
            }
        }
    }
}
