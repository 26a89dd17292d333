/*
 * Wraps BYTES assets in a Garrimex.BinaryReader, either filled at once or filled later by a
 * Request that reads through one of System's shared readers. Nothing is cached, so every call
 * reads the asset again. Init, OnDestroy and ChangeScene are empty, leaving no state to reset.
 */
using System;
using Garrimex;

namespace Loader
{
	public class Bytes
	{
		// 〜〜〜↑基本↑〜〜〜//
		// 〜〜〜↓ローダー処理↓〜〜〜//
		
	    static public Garrimex.BinaryReader Load( Id.Bytes id )
	    {
			byte[] bytes = AssetManager.Read( AssetManager.Type.BYTES, (int)id );
			return new Garrimex.BinaryReader( bytes );
	    }
	    
	    
	    static public Garrimex.BinaryReader LoadAsync( Id.Bytes id )
	    {
			Garrimex.BinaryReader bytes = new Garrimex.BinaryReader();
	
	        new Request( bytes, id );
	
			return bytes;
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
				END,
			}
			
			Garrimex.BinaryReader bytes_;
			Id.Bytes id_;
			State state_;
			
			public Request( Garrimex.BinaryReader bytes, Id.Bytes id )
			{
				bytes_ = bytes;
				id_ = id;
			}
			
			public override void Update()
			{
				for( ;; )
				{
					switch( state_ )
					{
					case State.START:
						Reader.ReadAsync( AssetManager.Type.BYTES, (int)id_ );
						state_ = State.READING;
						break;
					
					case State.READING:
						{
							byte[] bytes = Reader.CheckAsync();
							if( bytes == null )
								return;
							// Reader を返却する
							this.ReturnReader();
							
							// The caller's BinaryReader gets its data only here. Until then it is
							// the empty object LoadAsync returned.
							bytes_.SetData( bytes );
							bytes_ = null;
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
