/*
 * Provides AePlayer objects built from AE asset bytes, either at once or through a Request that
 * System advances over several frames. The static item_ table holds one slot per AE id. It keeps
 * the bytes when recycle is set, and its Loading flag lets a later async request for the same id
 * wait for the first one's bytes instead of reading again. Init must run before any load, because
 * item_ is null until ChangeScene allocates it.
 */
using UnityEngine;
using System;
using Garrimex;

namespace Loader
{
	public class AePlayer
	{
	    /// <summary>
	    /// A per-id cache entry. Bytes holds the raw AE data kept for reuse. Loading marks that a
	    /// recycling async request has started reading that id.
	    /// </summary>
	    private struct Item
	    {
	        public byte[] Bytes;
			public bool Loading;
	    };
	    static private Item[] item_;
		
		
		// 返り値を保持する
		static public Garrimex.AePlayer Load( Id.Ae id, Garrimex.Atlas atlas, bool recycle = false )
		{
			// A cached entry skips the read. Without recycle the bytes are used once and not
			// stored, so the next Load for the same id reads again.
			byte[] bytes = item_[(int)id].Bytes;
			// 未ロード
			if( bytes == null )
			{
				// 同期で読む
				bytes = AssetManager.Read( AssetManager.Type.AE, (int)id );
			
				if( recycle == true ) item_[(int)id].Bytes = bytes;
			}
			
			return Garrimex.AePlayer.Create( bytes, atlas, false );
		}
		
		// 完了状態を保持する
		static public Garrimex.AePlayer LoadAsync( Id.Ae id, Garrimex.Atlas atlas, bool recycle = false )
		{
			// The player is returned empty at once, and the queued Request fills it later through
			// SetDataAsync.
			Garrimex.AePlayer ae = Garrimex.AePlayer.Create();
			
			new Request( ae, id, atlas, recycle );
			
			return ae;
		}
		
		static public void Init()
		{
			ChangeScene();
		}
		static public void OnDestroy()
		{
			item_ = null;
		}
		
		static public void ChangeScene()
		{
			item_ = new Item[AssetManager.GetItemCount(AssetManager.Type.AE)];
		}
		
		public class Request : System.Request
		{
			enum State
			{
				START,
				READING_OTHER,
				READING,
				CREATE,
				WAIT,
				END,
			}
			
			Garrimex.AePlayer ae_;
			Garrimex.Atlas atlas_;
			Id.Ae id_;
			byte[] bytes_;
			bool recycle_;
			State state_;
			
			public Request( Garrimex.AePlayer ae, Id.Ae id, Garrimex.Atlas atlas, bool recycle )
			{
				ae_ = ae;
				atlas_ = atlas;
				id_ = id;
				recycle_ = recycle;
			}
			
			public override void Update()
			{
				// Each break moves on to the next state within the same call. Each return leaves
				// the request waiting until System calls Update again.
				for( ;; )
				{
					switch( state_ )
					{
					case State.START:
						{
							byte[] b = item_[(int)id_].Bytes;
							// バイト列が存在した
							// （同期ロードやAsync中にバイト列が入れられたときのチェック）
							if( b != null )
							{
								// バイト列
								bytes_ = b;
								// Reader を返却する
								this.ReturnReader();
								// 状態を進める
								state_ = State.CREATE;
							}
							// Loading中なら他を待つ
							else if( item_[(int)id_].Loading == true )
							{
								// Reader を返却する
								this.ReturnReader();
								// 状態を進める
								state_ = State.READING_OTHER;
							}
							else
							{
								// 読み込みを開始してフラグを立てる
								Reader.ReadAsync( AssetManager.Type.AE, (int)id_ );
								// Only recycling requests set Loading, because only they store
								// Bytes in READING. A non-recycling read stays invisible to other
								// requests.
								if( recycle_ ) item_[(int)id_].Loading = true;
								// 状態を進める
								state_ = State.READING;
							}
						}
						break;
					
					case State.READING_OTHER:
						{
							// 呼び出し元の読み込みが終わるまで更新する
							bytes_ = item_[(int)id_].Bytes;
							if( bytes_ == null )
								return;
							// 状態を進める
							state_ = State.CREATE;
						}
						break;
					
					case State.READING:
						{
							// 読み込みの終了を待つ
							bytes_ = Reader.CheckAsync();
							if( bytes_ == null )
								return;
						    // 再利用するなら 保護 する
							if( recycle_ == true ) item_[(int)id_].Bytes = bytes_;
							// Reader を返却する
							//   byte配列が AssetBundle から取り出したものなのでReader不要
							this.ReturnReader();
							// 状態を進める
							state_ = State.CREATE;
						}
						break;
						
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
							
							// 参照を手放す
							ae_ = null;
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
