/*
 * Caches one Garrimex.Prefab per id, built from a GameObject held in a Unity AssetBundle whose
 * bytes come from AssetManager. Load does this all at once. LoadAsync registers an empty Prefab
 * immediately and lets a Request go through reading, bundle creation and asset loading over
 * several calls. The table is allocated only in Init. ChangeScene calls Delete on each cached
 * prefab and empties its slot rather than replacing the array.
 */
using System;
using Garrimex;

namespace Loader
{
	class Prefab
	{
	    private static Garrimex.Prefab[] list_;
	    
	    static public Garrimex.Prefab Load( Id.Prefab id )
	    {
	        Garrimex.Prefab prefab = list_[(int)id];
	        if( prefab != null ) return prefab;
	        
	        byte[] data = AssetManager.Read( AssetManager.Type.PREFAB, (int)id );
			UnityEngine.AssetBundle ab = UnityEngine.AssetBundle.LoadFromMemory( data );
			// Only the first asset name in the bundle is used.
			UnityEngine.GameObject go = ab.LoadAsset<UnityEngine.GameObject>( ab.GetAllAssetNames()[0] );
			// Unload(false) frees the bundle but keeps the loaded GameObject alive for the Prefab.
			ab.Unload( false );
	        prefab = Garrimex.Prefab.Create( go );
	        
	        list_[(int)id] = prefab;
	
	        return prefab;
	    }
	    
	    
	    static public Garrimex.Prefab LoadAsync( Id.Prefab id )
	    {
	        Garrimex.Prefab prefab;
	        
	        // A cached entry may still be loading asynchronously, and the same object is returned
	        // either way.
	        if( list_[(int)id] != null )
	        {
	        	return list_[(int)id];
	        }
	        
	        prefab = Garrimex.Prefab.Create();
	        
			list_[(int)id] = prefab;
	
	        new Request( prefab, id );
	
			return prefab;
	    }
	    
	    
		// 〜〜〜↑基本↑〜〜〜//
		// 〜〜〜↓ローダー処理↓〜〜〜//
		
		
		static public void Init()
		{
			list_ = new Garrimex.Prefab[AssetManager.GetItemCount(AssetManager.Type.PREFAB)];
		}
		static public void OnDestroy()
		{
			Clear();
			list_ = null;
		}
		
		static public void ChangeScene()
		{
			Clear();
		}
		
		/// <summary>
		/// Cleared slots let the next Load or LoadAsync for that id build a fresh prefab.
		/// </summary>
		static private void Clear()
		{
			if( list_ == null ) return;
	
			for( int i = 0; i < list_.Length; i++ )
			{
				if( list_[i] == null ) continue;
	
				list_[i].Delete();
				list_[i] = null;
			}
	
		}
		
		public class Request : System.Request
		{
			enum State
			{
				START,
				READING,
				CREATE_AB,
				LOAD_AB,
				WAIT,
				END,
			}
			
			Garrimex.Prefab prefab_;
			Id.Prefab id_;
			State state_;
			
			UnityEngine.AssetBundleCreateRequest abcr_;
			UnityEngine.AssetBundleRequest abr_;
			UnityEngine.AssetBundle ab_;
			
			
			public Request( Garrimex.Prefab prefab, Id.Prefab id )
			{
				prefab_ = prefab;
				id_ = id;
			}
			
			public override void Update()
			{
				for( ;; )
				{
					switch( state_ )
					{
					case State.START:
						Reader.ReadAsync( AssetManager.Type.PREFAB, (int)id_ );
						state_ = State.READING;
						break;
						
					case State.READING:
						{
							byte[] bytes = Reader.CheckAsync();
							if( bytes == null )
								return;
							// Reader を返却する
							this.ReturnReader();
		
							abcr_ = UnityEngine.AssetBundle.LoadFromMemoryAsync( bytes );
							// 状態を進める
							state_ = State.CREATE_AB;
						}
						break;
						
					case State.CREATE_AB:
						{
							if( !abcr_.isDone ) return;
							
							ab_ = abcr_.assetBundle;
							abcr_ = null;
							
							// The bytes go through two Unity async steps: bundle creation, then
							// loading all of the bundle's assets. Only allAssets[0] is kept as the
							// prefab.
							abr_ = ab_.LoadAllAssetsAsync();
							// 状態を進める
							state_ = State.LOAD_AB;
						}
						break;
						
					case State.LOAD_AB:
						{
							if( !abr_.isDone ) return;
							
							UnityEngine.GameObject prefab
							= abr_.allAssets[0] as UnityEngine.GameObject;
							abr_ = null;
							
							ab_.Unload( false );
							ab_ = null;
							
							// プレハブを Prefab にセット
							prefab_.SetPrefab( prefab );
							// 参照を手放す
							prefab_ = null;
							
							// 状態を進める
							state_ = State.END;
						}
						break;
		
					case State.END:
						this.End();
						return;
					}
				}
			}
		}
	}
}
