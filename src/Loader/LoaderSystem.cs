/*
 * Drives every async loader. Each Request links itself into a circular list headed by the sentinel
 * entry_, and Update, registered as a Garrimex task, walks that list. Four AssetManager readers
 * are shared out in creation order. A request takes one before its first Update and gives it back
 * through ReturnReader. Loading stays true while any request is still linked.
 */
using Garrimex;

namespace Loader
{
	public class System
	{
		private static Garrimex.Task task_ = null;
		private static AssetManager.Reader[] reader_;
		
		public static bool Loading { get; private set; }
		
		
		public static void Init()
	    {
			Atlas.Init();
			AePlayer.Init();
			PkgAtlas.Init();
			PkgAePlayer.Init();
			Bytes.Init();
			Prefab.Init();
	
			task_ = new Garrimex.Task( Update, Garrimex.Priority.USER_LOADER_UPDATE );
			reader_ = new AssetManager.Reader[4];
			for( int i = 0; i < reader_.Length; ++i ) reader_[i] = new AssetManager.Reader();
	    }
		
		
		public static void OnDestroy()
		{
			if( task_ != null )
			{
				task_.Clear();
				task_ = null;
			}
			Prefab.OnDestroy();
			Bytes.OnDestroy();
			PkgAePlayer.OnDestroy();
			PkgAtlas.OnDestroy();
			AePlayer.OnDestroy();
			Atlas.OnDestroy();
			while( entry_.Next != entry_ ) entry_.Next.Delete();
			if( reader_ != null )
			{
				foreach( var it in reader_ ) it.OnDestroy();
				reader_ = null;
			}
		}
		
		public static void ChangeScene()
		{
			Atlas.ChangeScene();
			AePlayer.ChangeScene();
			PkgAtlas.ChangeScene();
			PkgAePlayer.ChangeScene();
			Bytes.ChangeScene();
			Prefab.ChangeScene();
		}
	
		
		// loader管理        
		public class Request
		{
			public bool Start;
			public Request Prev;
			public Request Next;
			public AssetManager.Reader Reader;
			
			public Request()
			{
				// New requests are inserted just before the sentinel, which is the tail, so the
				// walk visits them in creation order.
				Prev = entry_.Prev;
				
			    Next = entry_;
				Prev.Next = this;
			    Next.Prev = this;
			
			    Loading = true;
			    ++request_count_;
			}
			
			/// <summary>
			/// Builds the sentinel, which points at itself. The list is empty when entry_.Next ==
			/// entry_, and the sentinel is not counted in request_count_.
			/// </summary>
			public Request( bool flag )
			{
				Prev = this;
			    Next = this;
			}
			
			// ローダーを破棄する
			public void Delete()
			{
				if( this.Reader != null )
				{	this.ReturnReader();
				}
				this.End();
			}
			
			public virtual void Update()
			{
				
			}
			
			// 読み込みのためにリーダーを取得する
			public bool GetReader()
			{
				// The free readers sit in reader_[0..reader_now_-1] as a stack. For example, with
				// reader_now_ = 4 the first taker gets reader_[3] and leaves 3 free.
				if( reader_now_ > 0 )
				{
				    --reader_now_;
					Reader = reader_[reader_now_];
					reader_[reader_now_] = null;
					Start = true;
					return true;
				}
				return false;
			}
			
			// リーダーを返却する
			protected void ReturnReader()
			{
				reader_[reader_now_] = Reader;
				Reader = null;
				++reader_now_;
			}
			
			protected void End()
			{
				Prev.Next = Next;
			    Next.Prev = Prev;
			
			    --request_count_;
			    if( request_count_ == 0 )
			    {
			        Loading = false;
			    }
			}
		}
		
		private static Request entry_ = new Request( true );
	    private static int reader_now_ = 4;
	    private static int request_count_ = 0;
	    
	    
	    // Update
	    public static void Update()
	    {
			if( Loading == false ) return;
			
	        for( Request it = entry_.Next; it != entry_; )
	        {
		        // Requests join at the tail and the walk stops at the first one without a reader.
		        // So every request after that point is also still waiting for a reader.
		        if( it.Start == false )
		        {
		            if( it.GetReader() == false )
		            {
		                // 残りのロードで使うリーダーはまだ無い
		                break;
		            }
		        }
		
				// Next is read before Update because a request that finishes calls End, which
				// unlinks it.
				Request next = it.Next;
		        it.Update();
		        it = next;
	        }
	    }
	}

}
