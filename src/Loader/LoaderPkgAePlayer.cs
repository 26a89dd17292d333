/*
 * Builds AePlayer objects from TextAsset data in Unity's Resources, found by the path in
 * Data.PkgAeList for the id. The async Request follows the same CREATE and WAIT steps as the AE
 * loader but loads through a ResourceRequest, so it does not read through System's readers.
 * Nothing is cached between calls.
 */
using UnityEngine;
using System;
using Garrimex;

namespace Loader
{
	public class PkgAePlayer
	{
		static public Garrimex.AePlayer Load( Id.PkgAe id, Garrimex.Atlas atlas )
		{
			TextAsset tx = Resources.Load<TextAsset>( Data.PkgAeList[(int)id] );
			byte[] bytes = tx.bytes;
			
			return Garrimex.AePlayer.Create( bytes, atlas, false );
		}
		
		static public Garrimex.AePlayer LoadAsync( Id.PkgAe id, Garrimex.Atlas atlas )
		{
			Garrimex.AePlayer ae = Garrimex.AePlayer.Create();
			
			new Request( ae, id, atlas );
			
			return ae;
		}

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
				CREATE,
				WAIT,
				END,
			}
			
			UnityEngine.ResourceRequest rr_;
			Garrimex.AePlayer ae_;
			Garrimex.Atlas atlas_;
			Id.PkgAe id_;
			byte[] bytes_;
			State state_;
			
			public Request( Garrimex.AePlayer ae, Id.PkgAe id, Garrimex.Atlas atlas )
			{
				ae_ = ae;
				id_ = id;
				atlas_ = atlas;
			}
			
			public override void Update()
			{
				for( ;; )
				{
					switch( state_ )
					{
					case State.START:
						rr_ = Resources.LoadAsync<TextAsset>( Data.PkgAeList[(int)id_] );
						state_ = State.READING;
						// The reader System handed out is returned right after the Resources load
						// starts, since this request never reads through it. That frees the reader
						// for the next queued request.
						ReturnReader();
						break;
						
					case State.READING:
						{
							if( !rr_.isDone )
								return;
							TextAsset tx = rr_.asset as TextAsset;
							rr_ = null;
							// バイト列
							bytes_ = tx.bytes;
							// 状態を進める
							state_ = State.CREATE;
						}
						break;
						
					// The atlas passed in may still be loading asynchronously, so the player data
					// is set only once the atlas reports Ready.
					case State.CREATE:
						{
							// atlasの準備が終わるのを待つ
							if( !atlas_.Ready )
								return;

							// Sx.AePlayer を初期化する（asyncなので終了を待つ）
							ae_.SetDataAsync( bytes_, atlas_ );
							bytes_ = null;
							atlas_ = null;
							// 状態を進める
							state_ = State.WAIT;
						}
						break;
					
					case State.WAIT:
						{
							// Sx.AePlayerがreadyになるのを待つ
							if( !ae_.Ready )
								return;
							
							// 状態を進める
							state_ = State.END;
							
							// 参照を手放す
							ae_ = null;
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
