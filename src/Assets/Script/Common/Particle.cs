/*
 * Wraps a prefab-based particle effect so it can be requested before its prefab is loaded. The
 * constructor builds the GameObject at once when the prefab is ready; otherwise it schedules Load
 * as a task, and that task clears itself once the object is built. Play and Stop record the wanted
 * state in playing_, and CreateGameObject applies it when the object arrives late. Update must be
 * called each frame so the effect stops itself once all its systems have finished.
 */
using UnityEngine;
using Garrimex;

/// <summary>
/// パーティクル.
/// </summary>
public class Particle
{
	private	GameObject				go_;
	private ParticleSystem[] 		particle_list_ = null;
	private Vector3					pos_ = Vector3.zero;
	private bool					playing_ = false;

	Garrimex.Prefab						prefab_ = null;
	Garrimex.Task							task_ = null;
	private GameObject				parent_;
	private int						sorting_order_;
	/// <summary>
	/// Used as the x scale of the created object.
	/// </summary>
	private float					front_;
	
	//コンストラクタ.
	public Particle( Id.Prefab id, GameObject parent, float front=1.0f, int sorting_order=1000 )
	{
		prefab_			= Loader.Prefab.Load( id );
		parent_			= parent;
		front_			= front;
		sorting_order_	= sorting_order;

		if( prefab_.Ready == true ){
			CreateGameObject();
		}else{
			this.task_ = Task.Create( this.Load, Priority.SYSTEM_SCENE_MAIN );
		}
	}
	
	//破棄処理.
	public void Delete()
	{
		// Clearing a pending task first stops Load from building an object after deletion.
		if( task_ != null ) {
			task_.Clear();
			task_ = null;
		}
		
		if( go_ != null ){
			UnityEx.Delete( go_ );
			go_				= null;
			particle_list_	= null;
		}
	}
	
	//再生.
	public void Play()
	{
		playing_ = true;
		
		if( go_ != null ){
			go_.transform.localPosition = pos_;
			go_.SetActive( true );
			
			foreach( ParticleSystem ps in particle_list_ ){
				ps.Play();
			}
		}
	}
	
	//座標を設定して再生.
	public void Play( Vector3 pos )
	{
		pos_ = pos;
		Play();
	}
	
	//いま再生中か.
	public bool Playing
	{
		get{
			return playing_;
		}
	}
	
	//停止.
	public void Stop()
	{
		// Only acts when playing, so repeated Stop calls are harmless.
		if( playing_ == true ){
			playing_ = false;
			
			if( go_ != null ){
				go_.SetActive( false );
				
				foreach( ParticleSystem ps in particle_list_ ){
					ps.Simulate( 0, false );			//これやらないと次に表示されるとき前の状態が表示されてしまう
				}
			}
		}
	}
	
	//更新処理.
	public void Update()
	{
		// The effect counts as finished only when none of its systems report isPlaying. Before the
		// object exists nothing happens, so a Play requested during loading survives until
		// CreateGameObject.
		if( playing_ == true && go_ != null ){
			bool isAlive = false;
			
			foreach ( ParticleSystem ps in particle_list_ ) {
			    if ( ps.isPlaying ) {
			        isAlive = true;
			        break;
			    }
			}
			
			//再生終わってたら
			if( isAlive == false ){
				//停止
				Stop();
			}
		} else {
			return;
		}
	}
	
	//座標.
	public Vector3 Position
	{
		// Position and Scale work on go_ directly, so they need the object to exist. Setting
		// Position does not update pos_, which the next Play reapplies.
		get {
			return go_.transform.localPosition;
		}

		set {
			go_.transform.localPosition = value;
		}
	}
	
	//拡大率.
	public Vector3 Scale
	{
		get {
			return go_.transform.localScale;
		}

		set {
			go_.transform.localScale = value;
		}
	}

	//リソースロード.
	private void Load()
	{
		if( prefab_.Ready == true ){
			CreateGameObject();
			task_.Clear();
			task_ = null;
		}
	}
	
	/// <summary>
	/// Takes the object from the prefab, then drops prefab_ and parent_, which are needed only
	/// once. Every child renderer gets sorting_order_.
	/// </summary>
	private void CreateGameObject()
	{
		go_ = prefab_.GetObject();
		prefab_ = null;
		
		Garrimex.UnityEx.SetParent( go_, parent_ );
		go_.transform.localPosition = pos_;
		go_.transform.localScale = new Vector3( front_, 1, 1 );
		parent_ = null;
		
		particle_list_ = go_.GetComponentsInChildren<ParticleSystem>();
		
		foreach( ParticleSystem particle in particle_list_ ){
			Renderer renderer = particle.GetComponent<Renderer>();
			renderer.sortingOrder = sorting_order_;
		}
		
		// Applies a Play or Stop that was requested while the prefab was still loading.
		if( playing_ == true ){
			go_.SetActive( true );
			
			foreach( ParticleSystem ps in particle_list_ ){
				ps.Play();
			}
		} else {
			go_.SetActive( false );
		}
	}
}
