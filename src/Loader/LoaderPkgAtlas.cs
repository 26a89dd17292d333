/*
 * Creates Atlas objects from the entry in Data.PkgAtlasList for each id. Load passes that entry
 * straight to Atlas.Create, while LoadAsync uses it as a Resources path and loads a TextAsset.
 * Unlike the Atlas loader, nothing is cached, so each call returns a new atlas.
 */
using UnityEngine;
using Garrimex;

namespace Loader
{
	public class PkgAtlas
	{
	    static public Garrimex.Atlas Load( Id.PkgAtlas id )
	    {
	        return Garrimex.Atlas.Create( Data.PkgAtlasList[(int)id] );
	    }
	    
	    
	    static public Garrimex.Atlas LoadAsync( Id.PkgAtlas id )
	    {
	        Garrimex.Atlas atlas = Garrimex.Atlas.Create();
	
	        new Request( atlas, id );
	
			return atlas;
	    }
	    
	    
		// 〜〜〜↑基本↑〜〜〜//
		// 〜〜〜↓ローダー処理↓〜〜〜//
		
		
		static public void Init()
		{
		}
		static public void OnDestroy()
		{
		}
		
		static public void ChangeScene()
		{
		}
		
		public class Request : System.Request
		{
			enum State
			{
				START,
				READING,
				WAIT,
				END,
			}
			
			UnityEngine.ResourceRequest rr_;
			Garrimex.Atlas atlas_;
			Id.PkgAtlas id_;
			State state_;
			
			public Request( Garrimex.Atlas atlas, Id.PkgAtlas id )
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
						// The reader is given back before anything else because the Resources load
						// does not use it.
						ReturnReader();
						rr_ = Resources.LoadAsync<TextAsset>( Data.PkgAtlasList[(int)id_] );
						state_ = State.READING;
						break;
						
					case State.READING:
						{
							if( !rr_.isDone )
								return;
							// The raw TextAsset bytes go to SetDataAsync, and WAIT then polls
							// Ready before the request ends.
							TextAsset tx = rr_.asset as TextAsset;
							rr_ = null;
							
							// 非同期に初期化（戻り値が伝達しないので用意したSx.Atlasのポインタを渡す）
							atlas_.SetDataAsync( tx.bytes );
							// 状態を進める
							state_ = State.WAIT;
						}
						break;

					case State.WAIT:
						{
							// 初期化の終了を待つ
							if( !atlas_.Ready )
								return;

							// 状態を進める
							atlas_ = null;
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
