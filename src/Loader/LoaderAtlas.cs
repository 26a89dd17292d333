/*
 * Keeps one shared Atlas per id, loaded either synchronously from AssetManager or through a
 * Request run by System's update loop. Both paths store the atlas in list_, so a second call for
 * the same id returns the same object even while its async load is still running. ChangeScene
 * replaces the table, so calls after it load fresh atlases.
 */
using System;
using Garrimex;

namespace Loader
{
	public class Atlas
	{
		
	    private static Garrimex.Atlas[] list_;
	    
	    static public Garrimex.Atlas Load( Id.Atlas id )
	    {
	        Garrimex.Atlas atlas = list_[(int)id];
	        if( atlas != null ) return atlas;
	        
	        byte[] data = AssetManager.Read( AssetManager.Type.ATLAS, (int)id );
	        atlas = Garrimex.Atlas.Create( data );
	        
	        list_[(int)id] = atlas;
	
	        return atlas;
	    }
	    
	    
	    static public Garrimex.Atlas LoadAsync( Id.Atlas id )
	    {
	        Garrimex.Atlas atlas = list_[(int)id];
	        if( atlas != null ) return atlas;
	        
	        atlas = Garrimex.Atlas.Create();
	        
			// Registering the empty atlas before the request starts lets later LoadAsync or Load
			// calls for this id share it.
			list_[(int)id] = atlas;
	
	        new Request( atlas, id );
	
			return atlas;
	    }
	    
	    
		// 〜〜〜↑基本↑〜〜〜//
		// 〜〜〜↓ローダー処理↓〜〜〜//
		
		
		static public void Init()
		{
			ChangeScene();
		}
		static public void OnDestroy()
		{
			list_ = null;
		}
		
		static public void ChangeScene()
		{
			list_ = new Garrimex.Atlas[AssetManager.GetItemCount(AssetManager.Type.ATLAS)];
		}
		
		/// <summary>
		/// The request holds one of System's readers from START until the bytes arrive in READING.
		/// It returns the reader before waiting on the atlas initialization.
		/// </summary>
		public class Request : System.Request
		{
			enum State
			{
				START,
				READING,
				WAIT,
				END,
			}
			
			Garrimex.Atlas atlas_;
			Id.Atlas id_;
			State state_;
			
			public Request( Garrimex.Atlas atlas, Id.Atlas id )
			{
				atlas_ = atlas;
				id_ = id;
			}
			
			public override void Update()
			{
				for( ;; )
				{
					switch( state_ )
					{
					case State.START:
						// AssetBundleの読み込み開始
						Reader.ReadAsync( AssetManager.Type.ATLAS, (int)id_ );
						// 状態を進める
						state_ = State.READING;
						break;
					
					case State.READING:
						{
							// AssetBundleの読み込み終了を待つ
							byte[] bytes = Reader.CheckAsync();
							// Null means the read is still running, so the request yields until
							// the next call.
							if( bytes == null )
								return;
							// Reader を返却する
							this.ReturnReader();
							
							// 非同期に初期化（戻り値が伝達しないので用意したSx.Atlasのポインタを渡す）
							atlas_.SetDataAsync( bytes );
							// 状態を進める
							state_ = State.WAIT;
						}
						break;

					case State.WAIT:
						{
							// 初期化の終了を待つ
							if( !atlas_.Ready )
								return;

							// 管理に登録する
							list_[(int)id_] = atlas_;
							atlas_ = null;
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
