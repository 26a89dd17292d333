/*
 * Turns Unity's touch list into per-finger state in virtual coordinates and answers queries on it.
 * Update must run once per frame. It clears each slot's Flag, feeds the current touches into their
 * Data slots by finger id, clears slots not seen this frame, and then updates Pinch. Data works
 * out pressed, press-frame, release-frame and moving flags. It also keeps a 0.5-second long-press
 * timer and a 64-unit travel budget. Tap, flick, drag and long-tap checks differ by whether that
 * budget is used up and which point they test. Every query except the position getters returns
 * false while Enable is false.
 */
using UnityEngine;

//=============================================================================
/**
 * タッチ
 */
//=============================================================================
namespace Garrimex {
public class Touch {
	//-------------------------------------------------------------------------
	// 状態
	//-------------------------------------------------------------------------
	public static   bool    Enable = true;	// タッチ有効状態

	/// <summary>
	/// Finger ids at or above MAX are ignored, so only finger 0 is tracked and 0 is the only valid
	/// "no" argument.
	/// </summary>
	const  int      MAX    = 1;				// 最大タッチ数
	/// <summary>
	/// Data is a struct, so calls on data_[i] change the array element in place.
	/// </summary>
	static Data[]   data_  = new Data[MAX];	// タッチ情報
	/// <summary>
	/// Holds the highest tracked finger id plus one this frame, not a count of distinct fingers.
	/// </summary>
	static int      count_ = 0;				// タッチされている数

	//-------------------------------------------------------------------------
	// タッチ情報取得
	//-------------------------------------------------------------------------
	public static bool Push(         int no = 0) { if(!Enable){return(false);} return(data_[no].Push                          ); }	// 押してる
	public static bool Edge(         int no = 0) { if(!Enable){return(false);} return(data_[no].Edge                          ); }	// 押した瞬間
	/// <summary>
	/// True once the 0.5-second timer has run out while the finger has moved less than 64 units in
	/// total, summed as |dx|+|dy| per frame.
	/// </summary>
	public static bool LongTap(      int no = 0) { if(!Enable){return(false);} return(data_[no].LongTapTime <= 0f  && data_[no].Over > 0.0f); }	// LongTap
	public static bool Move(         int no = 0) { if(!Enable){return(false);} return(data_[no].Move                          ); }	// 動いている
	public static bool End(          int no = 0) { if(!Enable){return(false);} return(data_[no].End                           ); }	// 離された瞬間
	/// <summary>
	/// Position getters ignore Enable, and Clear leaves positions untouched, so after release they
	/// return the last recorded values.
	/// </summary>
	public static float X(      int no = 0) { return(data_[no].X ); }		// 【0,0】～【1080,1920】
	public static float Y(      int no = 0) { return(data_[no].Y ); }		// 【0,0】～【1080,1920】
	public static float DeltaX( int no = 0) { return(data_[no].Dx); }		// 前回からのX差分
	public static float DeltaY( int no = 0) { return(data_[no].Dy); }		// 前回からのY差分
	public static float StartX( int no = 0) { return(data_[no].Sx); }		// EDGEした時のX位置
	public static float StartY( int no = 0) { return(data_[no].Sy); }		// EDGEした時のY位置
	public static int Count() { return(count_); }	// タッチされている数

	/// <summary>
	/// The box is given by its centre and full size. Example: x 540, w 200 accepts X from 440 to
	/// 640 inclusive, while the bottom edge y+h/2 is exclusive.
	/// </summary>
	public static bool CheckPush(float x, float y, float w, float h, int no = 0)		// 指定エリアを押しているか？ X+ Y-
	{
		if(!Enable){return(false);}
		if(!data_[no].Push){return(false);}
		w *= 0.5f; h *= 0.5f;
		return(x-w<=data_[no].X && data_[no].X<=x+w && y-h<=data_[no].Y && data_[no].Y<y+h);
	}
	/// <summary>
	/// This Rect is read as a top-left corner X, Y plus size W, H; the bottom edge is exclusive as
	/// above.
	/// </summary>
	public static bool CheckPush(Rect rect, int no=0)
	{
		if(!Enable){return(false);}
		if(!data_[no].Push){return(false);}
		float x1 = rect.X, x2 = rect.X+rect.W, y1 = rect.Y, y2 = rect.Y+rect.H;
		return(x1<=data_[no].X && data_[no].X<=x2 && y1<=data_[no].Y && data_[no].Y<y2);
	}
	/// <summary>
	/// The hit test is left to Position4.CheckHit.
	/// </summary>
	public static bool CheckPush(ref Position4 pos, int no = 0)
	{
		if(!Enable){return(false);}
		if(!data_[no].Push){return(false);}
		return(pos.CheckHit(data_[no].X, data_[no].Y));
	}
	/// <summary>
	/// Compares squared distances to avoid a square root. Example: centre (100,100), r 50, touch
	/// (130,140) gives 900+1600=2500 &lt;= 2500, which is a hit.
	/// </summary>
	public static bool CheckPush(float x, float y, float r, int no = 0)		// 指定円エリアを押しているか？ X+ Y-
	{
		if(!Enable){return(false);}
		if(!data_[no].Push){return(false);}
		x -= data_[no].X;	y -= data_[no].Y;
		return(x*x + y*y <= r*r);
	}

	/// <summary>
	/// Same test as CheckPush, but only on the frame the finger went down.
	/// </summary>
	public static bool CheckEdge(float x, float y, float w, float h, int no = 0)		// 指定エリアを押した瞬間か？ X+ Y-
	{
		if(!Enable){return(false);}
		if(!data_[no].Edge){return(false);}
		w *= 0.5f; h *= 0.5f;
		return(x-w<=data_[no].X && data_[no].X<=x+w && y-h<=data_[no].Y && data_[no].Y<y+h);
	}
	public static bool CheckEdge(Rect rect, int no=0)
	{
		if(!Enable){return(false);}
		if(!data_[no].Edge){return(false);}
		float x1 = rect.X, x2 = rect.X+rect.W, y1 = rect.Y, y2 = rect.Y+rect.H;
		return(x1<=data_[no].X && data_[no].X<=x2 && y1<=data_[no].Y && data_[no].Y<y2);
	}
	/// <summary>
	/// Unlike the other CheckEdge overloads, this one tests the release frame (End) against a
	/// UnityEngine.Rect.
	/// </summary>
	public static bool CheckEdge(UnityEngine.Rect rect, TouchState state, int no=0)	// 指定エリアで離した瞬間か？（UP）
	{
		if(!Enable){return(false);}
		if(!data_[no].End){return(false);}
		return(rect.x<=data_[no].X && data_[no].X<=rect.x+rect.width && rect.y<=data_[no].Y && data_[no].Y<rect.y+rect.height);
	}
	public static bool CheckEdge(ref Position4 pos, int no = 0)
	{
		if(!Enable){return(false);}
		if(!data_[no].Edge){return(false);}
		return(pos.CheckHit(data_[no].X, data_[no].Y));
	}
	public static bool CheckEdge(float x, float y, float r, int no = 0)		// 指定円エリアを押した瞬間か？ X+ Y-
	{
		if(!Enable){return(false);}
		if(!data_[no].Edge){return(false);}
		x -= data_[no].X;	y -= data_[no].Y;
		return(x*x + y*y <= r*r);
	}

	/// <summary>
	/// A tap is a release this frame with travel budget left, where both the release point and the
	/// press start point lie in the box.
	/// </summary>
	public static bool CheckTap(float x, float y, float w, float h, int no = 0)		// 指定エリアでタップしたか？ X+ Y-
	{
		if(!Enable){return(false);}
		w *= 0.5f; h *= 0.5f;
		float xl = x - w, xr = x + w, yu = y - h, yd = y + h;
		// Over > 0 means less than 64 units of total travel since the press.
		if(data_[no].End && data_[no].Over>0.0f && xl<=data_[no].X && data_[no].X<=xr && yu<=data_[no].Y && data_[no].Y<yd &&
													xl<=data_[no].Sx && data_[no].Sx<=xr && yu<=data_[no].Sy && data_[no].Sy<yd){return(true);}
		return(false);
	}
	public static bool CheckTap(Rect rect, int no=0)
	{
		if(!Enable){return(false);}
		float xl = rect.X, xr = rect.X+rect.W, yu = rect.Y, yd = rect.Y+rect.H;
		if(data_[no].End && data_[no].Over>0.0f && xl<=data_[no].X && data_[no].X<=xr && yu<=data_[no].Y && data_[no].Y<yd &&
													xl<=data_[no].Sx && data_[no].Sx<=xr && yu<=data_[no].Sy && data_[no].Sy<yd){return(true);}
		return(false);
	}
	public static bool CheckTap(ref Position4 pos, int no = 0)
	{
		if(!Enable){return(false);}
		if(data_[no].End && data_[no].Over>0.0f && pos.CheckHit(data_[no].X, data_[no].Y) && pos.CheckHit(data_[no].Sx, data_[no].Sy)){return(true);}
		return(false);
	}
	/// <summary>
	/// r is squared in place, then the current point and the start point are both checked against
	/// it.
	/// </summary>
	public static bool CheckTap(float x, float y, float r, int no = 0)		// 指定円エリアでタップしたか？ X+ Y-
	{
		if(!Enable){return(false);}
		if(data_[no].End && data_[no].Over>0.0f)
		{
			r *= r;
			float x0 = x-data_[no].X, y0 = y-data_[no].Y;
			if(x0 * x0 + y0 * y0 <= r)
			{
				x -= data_[no].Sx;	y -= data_[no].Sy;
				if(x*x + y*y <= r){return(true);}
			}
		}
		return(false);
	}

	/// <summary>
	/// Still pressed, with the current and start points in the area; unlike CheckTap, there is no
	/// travel limit.
	/// </summary>
	public static bool CheckTapPush(float x, float y, float w, float h, int no = 0)		// 指定エリアでタップ中か？ X+ Y-
	{
		if(!Enable){return(false);}
		w *= 0.5f; h *= 0.5f;
		float xl = x - w, xr = x + w, yu = y - h, yd = y + h;
		if(data_[no].Push && xl<=data_[no].X && data_[no].X<=xr && yu<=data_[no].Y && data_[no].Y<yd &&
							xl<=data_[no].Sx && data_[no].Sx<=xr && yu<=data_[no].Sy && data_[no].Sy<yd){return(true);}
		return(false);
	}
	public static bool CheckTapPush(Rect rect, int no=0)
	{
		if(!Enable){return(false);}
		float xl = rect.X, xr = rect.X+rect.W, yu = rect.Y, yd = rect.Y+rect.H;
		if(data_[no].Push && xl<=data_[no].X && data_[no].X<=xr && yu<=data_[no].Y && data_[no].Y<yd &&
							xl<=data_[no].Sx && data_[no].Sx<=xr && yu<=data_[no].Sy && data_[no].Sy<yd){return(true);}
		return(false);
	}
	public static bool CheckTapPush(ref Position4 pos, int no = 0)
	{
		if(!Enable){return(false);}
		if(data_[no].Push && pos.CheckHit(data_[no].X, data_[no].Y) && pos.CheckHit(data_[no].Sx, data_[no].Sy)){return(true);}
		return(false);
	}
	public static bool CheckTapPush(float x, float y, float r, int no = 0)		// 指定円エリアでタップ中か？ X+ Y-
	{
		if(!Enable){return(false);}
		if(data_[no].Push)
		{
			r *= r;
			float x0 = x-data_[no].X, y0 = y-data_[no].Y;
			if(x0 * x0 + y0 * y0 <= r)
			{
				x -= data_[no].Sx;	y -= data_[no].Sy;
				if(x*x + y*y <= r){return(true);}
			}
		}
		return(false);
	}

	/// <summary>
	/// A long press still held, whose start and current points both lie in the area.
	/// </summary>
	public static bool CheckLongTap(float x, float y, float w, float h, int no = 0)	{	// 指定エリアでLongTapしたか？ X+ Y-
		if(!Enable){return(false);}
		return( LongTap(no) && CheckTapPush(x,y,w,h,no) ); }
	public static bool CheckLongTap(Rect rect, int no=0) {
		if(!Enable){return(false);}
		return( LongTap(no) && CheckTapPush( rect, no ) ); }
	public static bool CheckLongTap(ref Position4 pos, int no = 0)	{
		if(!Enable){return(false);}
		return( LongTap(no) && CheckTapPush( ref pos, no ) ); }
	public static bool CheckLongTap(float x, float y, float r, int no = 0) {		// 指定円エリアでLongTapしたか？ X+ Y-
		if(!Enable){return(false);}
		return( LongTap(no) && CheckTapPush( x,y,r, no ) ); }

	/// <summary>
	/// A flick is a release this frame after the travel budget ran out (Over &lt;= 0); only the
	/// start point is tested, so the finger may end anywhere.
	/// </summary>
	public static bool CheckFlick(float x, float y, float w, float h, int no = 0)		// 指定エリアでフリックしたか？ X+ Y-
	{
		if(!Enable){return(false);}
		if(!data_[no].End || data_[no].Over>0.0f ){return(false);}
		w *= 0.5f; h *= 0.5f;
		return(x-w<=data_[no].Sx && data_[no].Sx<=x+w && y-h<=data_[no].Sy && data_[no].Sy<y+h);
	}
	public static bool CheckFlick(Rect rect, int no=0)
	{
		if(!Enable){return(false);}
		if(!data_[no].End || data_[no].Over>0.0f ){return(false);}
		float x1 = rect.X, x2 = rect.X+rect.W, y1 = rect.Y, y2 = rect.Y+rect.H;
		return(x1<=data_[no].Sx && data_[no].Sx<=x2 && y1<=data_[no].Sy && data_[no].Sy<y2);
	}
	public static bool CheckFlick(ref Position4 pos, int no = 0)
	{
		if(!Enable){return(false);}
		if(!data_[no].End || data_[no].Over>0.0f ){return(false);}
		return(pos.CheckHit(data_[no].Sx, data_[no].Sy));
	}
	public static bool CheckFlick(float x, float y, float r, int no = 0)		// 指定円エリアでフリックしたか？ X+ Y-
	{
		if(!Enable){return(false);}
		if(!data_[no].End || data_[no].Over>0.0f ){return(false);}
		x -= data_[no].Sx;	y -= data_[no].Sy;
		return(x*x + y*y <= r*r);
	}

	/// <summary>
	/// A drag is a press still held after the budget ran out, where the press began in the area;
	/// the current position is not tested.
	/// </summary>
	public static bool CheckDrag(float x, float y, float w, float h, int no = 0)		// 指定エリアでドラッグしたか？ X+ Y-
	{
		if(!Enable){return(false);}
		if(!data_[no].Push || data_[no].Over>0.0f  ){return(false);}
		w *= 0.5f; h *= 0.5f;
		return(x-w<=data_[no].Sx && data_[no].Sx<=x+w && y-h<=data_[no].Sy && data_[no].Sy<y+h);
	}
	public static bool CheckDrag(Rect rect, int no=0)
	{
		if(!Enable){return(false);}
		if(!data_[no].Push || data_[no].Over>0.0f  ){return(false);}
		float x1 = rect.X, x2 = rect.X+rect.W, y1 = rect.Y, y2 = rect.Y+rect.H;
		return(x1<=data_[no].Sx && data_[no].Sx<=x2 && y1<=data_[no].Sy && data_[no].Sy<y2);
	}
	public static bool CheckDrag(ref Position4 pos, int no = 0)
	{
		if(!Enable){return(false);}
		if(!data_[no].Push || data_[no].Over>0.0f  ){return(false);}
		return(pos.CheckHit(data_[no].Sx, data_[no].Sy));
	}
	public static bool CheckDrag(float x, float y, float r, int no = 0)		// 指定円エリアでドラッグしたか？ X+ Y-
	{
		if(!Enable){return(false);}
		if(!data_[no].Push || data_[no].Over>0.0f  ){return(false);}
		x -= data_[no].Sx;	y -= data_[no].Sy;
		return(x*x + y*y <= r*r);
	}

	//-------------------------------------------------------------------------
	// 更新
	//-------------------------------------------------------------------------
	public static void Update()
	{
		// フラグクリア
		for(int i=0; i<MAX; ++i){data_[i].Flag = false;}
		
		// Sets Flag on every slot whose finger appears in this frame's touch list.
		Touch1Update();
		
		// 数値クリア
		for(int i=0; i<MAX; ++i){
			// Slots whose finger is absent are cleared. Unity reports the Ended phase in the frame
			// the finger lifts, so End is seen for that one frame before being cleared on the
			// next.
			if(!data_[i].Flag) {
				data_[i].Clear();
			}
		}
		
		// Runs after the slots are updated, so Pinch reads this frame's positions.
		Pinch.Update();
	}
	
	static void Touch1Update()
	{
		var    inp = Input.touches;
		
	    count_ = 0;
		
		for(var i=0; i<inp.Length; ++i)
		{
			var	touch_id = inp[i].fingerId;
			if(touch_id >= MAX) continue;
			
			// Example: if finger 0 is present, count_ becomes 1; fingers skipped by the MAX check
			// never raise it.
			if(count_ < touch_id+1) count_ = touch_id+1;
			data_[ touch_id ].Update( ref inp[i] );
		}
	}
	
	/// <summary>
	/// Per-finger state. Flag marks "seen this frame", and push_ keeps the previous frame's pressed
	/// state for edge detection.
	/// </summary>
	private struct Data {
		public	bool	Push;
		public	bool	Edge;
		public	bool	Move;
		public	bool	End;
		public	float	X;
		public	float	Y;
		public	float	Dx;
		public	float	Dy;
		public	float	Sx;
		public	float	Sy;
		public	float	LongTapTime;
		public	float	Over;
		public	bool	Flag;
		private	bool	push_;
		
		public void Update( ref UnityEngine.Touch uet )
		{
			var push_work = push_;
			Flag  = true;
			// Pressed unless Unity reports the phase as Canceled or Ended.
			push_ = !( uet.phase == UnityEngine.TouchPhase.Canceled || uet.phase == UnityEngine.TouchPhase.Ended);
			// Edge is set on the rising frame and End on the falling frame. Push stays true on the
			// End frame, so the release position is still recorded.
			Edge  = (!push_work &&  push_);
			End   = ( push_work && !push_);
			Push  = (End || push_);
			
			if( Push )
			{
				float tx = uet.position.x;
				float ty = uet.position.y;
				// Converts the screen position into the 1080x1920 virtual space.
				Graphic.ChangePositionOriginalToVirtual(ref tx, ref ty);
				
				// Compared against the previous X and Y before they are overwritten below.
				Move  = (!Edge && Push && (X != tx || Y != ty));
				Dx    = tx - X;
				Dy    = ty - Y;
				X     = tx;
				Y     = ty;
				// On the press frame the deltas are zeroed, the start point is recorded, and the
				// timer and travel budget are reset.
				if(Edge)
				{
					Dx  = Dy = 0;
					Sx  = X;	Sy = Y;
					LongTapTime = 0.5f;
					Over = 64.0f;
				}
				else
				{
					// Each frame's |Dx|+|Dy| is spent from the budget. Example: moving 10 right
					// and 30 up spends 40, leaving 24 of 64. The timer uses unscaled time, so it
					// runs even when Time.timeScale is 0.
					Over -= ((Dx>0.0f)?Dx:-Dx) + ((Dy>0.0f)?Dy:-Dy);
					LongTapTime -= Time.unscaledDeltaTime;
				}
			}
			else
			{
				Move = false;
			}
		}
		
		/// <summary>
		/// Resets flags, timer and budget, but keeps X, Y, deltas and the start point.
		/// </summary>
		public void Clear()
		{
			Push = false;
			Edge = false;
			End  = false;
			Move = false;
			LongTapTime = 0.5f;
			Over = 64.0f;
		}
	}
	
    /// <summary>
    /// Reports how the distance and midpoint between fingers 0 and 1 change from frame to frame. It
    /// needs count_ of at least 2, so with MAX at 1 Check stays false.
    /// </summary>
    public static class Pinch {
		public static bool Check {
			get {
		        if(!Touch.Enable){return(false);}
				return( check_ ); }
		}
		public static float Scale {
			get { return scale_; }
		}
		public static float X {
			get { return rx_; }
		}
		public static float Y {
			get { return ry_; }
		}

		static bool	 check_ = false;
		static float scale_ = 1.0f;
		static float len_ = 0, rx_ = 0, x_ = 0, ry_ = 0, y_ = 0;

		public static void	Update()
		{
			if( Touch.count_ >= 2 ) {
				float x = (Touch.data_[0].X + Touch.data_[1].X) * 0.5f;
				float y = (Touch.data_[0].Y + Touch.data_[1].Y) * 0.5f;
				float dx = Touch.data_[1].X - Touch.data_[0].X;
				float dy = Touch.data_[1].Y - Touch.data_[0].Y;
				// Distance is taken as |dx|+|dy| rather than the straight-line length.
				float len = ((dx>0.0f) ? dx:-dx) + ((dy>0.0f) ? dy:-dy);
				
				// The first pinch frame sets scale 1 and zero motion. Later frames divide by the
				// previous length: 200 to 250 gives 1.25. rx_ and ry_ hold how far the midpoint
				// moved.
				if( !check_ ){
					check_ = true;
					scale_ = 1.0f;
					rx_ = ry_ = 0;
				}
				else {
					scale_ = len / len_;
					rx_ = x - x_;
					ry_ = y - y_;
				}
				len_ = len;
				x_ = x;
				y_ = y;
			}
			else {
				// Only check_ is cleared; Scale, X and Y keep their last values.
				check_ = false;
			}
		}
	}
}
}
