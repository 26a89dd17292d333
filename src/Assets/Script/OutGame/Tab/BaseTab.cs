/*
 * Base class for scrollable tabs. SwipeInit takes a layer as the scroll area and derives the row
 * height as a fraction of that layer's height. SetItemCount hands the row height, visible count
 * and item count to Swipe. SwipeY and IsDispRange turn the scroll position into row y values and
 * test whether they are visible. A subclass must call SwipeInit before these members, since all of
 * them read range_layer_ and frame_height_.
 */
using UnityEngine;

public class BaseTab
{
	/// <summary>
	/// Four rows are visible by default, and subclasses create FRAME_MAX rows, one more than that.
	/// </summary>
	protected const int VIEW_COUNT = 4;
	protected const int FRAME_MAX = 5;

	protected bool is_ready_;

	protected int view_count_;
	protected int item_count_;

	protected Swipe swipe_;

	protected Garrimex.Rect range_roll_;                                    // 回転できる範囲
	protected Garrimex.AeLayer range_layer_;                                // 回転できる範囲

	protected float frame_height_;           // フレームの高さ

	public BaseTab()
	{
		swipe_			= new Swipe();
		is_ready_		= false;
		view_count_		= 0;
	}

	//---------------------------------------------------
	// アイテム数を変更
	//---------------------------------------------------
	public void SetItemCount(int obj_count, int view_count = VIEW_COUNT)
	{
		item_count_ = obj_count;
		view_count_ = view_count;
		// Passing swipe_.Pos keeps the current scroll position when the item count changes.
		swipe_.Set(frame_height_, view_count_, obj_count, range_layer_, swipe_.Pos);
	}

	//-------------------------------------------
	// 座標による表示管理
	//-------------------------------------------
	protected bool IsDispRange(float pos)
	{
		var frame_y_half = frame_height_ / 2.0f;

		// Rows count as visible strictly inside Y3 + half and Y0 - half; e.g. Y3 800, Y0 200 and
		// height 150 give 875 > pos > 125.
		var y0 = range_layer_.Pos.Y3 + frame_y_half;
		var y1 = range_layer_.Pos.Y0 - frame_y_half;

		if (y0 > pos && pos > y1)
		{
			return true;
		}

		return false;
	}

	//-------------------------------------------
	// Swipeの先頭頂点
	//-------------------------------------------
	protected float SwipeY{
		get
		{
			var frame_y_half = frame_height_ / 2.0f;
			// Y of the first row: scroll offset plus Y3 minus half a row; ListTab steps down one
			// frame_height_ per following row.
			return swipe_.Pos + range_layer_.Pos.Y3 - frame_y_half;
		}
	}

	//----------------------------------------------
	// スワイプ位置
	//----------------------------------------------
	protected void SwipeInit(Garrimex.AeLayer layer, float interval = 0.25f)
	{
		range_layer_ = layer;
		range_roll_		= new Garrimex.Rect(layer.Pos.X0, layer.Pos.Y0, layer.Pos.X1 - layer.Pos.X0, layer.Pos.Y3 - layer.Pos.Y0);
		// E.g. an area 600 tall with interval 0.25 gives rows 150 tall, four per view.
		frame_height_	= range_roll_.H * interval;
	}

	//----------------------------------------------
	// ロール範囲にタップしているか
	//----------------------------------------------
	protected bool SwipeAreaTouchCheck()
	{
		// Only the first touch point is tested.
		if (range_layer_.CheckHit(Garrimex.Touch.X(0), Garrimex.Touch.Y(0)))
		{
			return true;
		}
		return false;
	}

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public virtual void Init(Garrimex.AeLayer range_layer)
	{

	}

	//---------------------------------------------------
	// スタート
	//---------------------------------------------------
	public virtual void Start()
	{

	}

	//---------------------------------------------------
	// 終了
	//---------------------------------------------------
	public virtual void End()
	{
		// 何もしない
	}

	public virtual void Update()
	{
		// 何もしない
	}

	//---------------------------------------------------
	// 表示
	//---------------------------------------------------
	public virtual void Disp()
	{
		// 何もしない
	}

	//---------------------------------------------------
	// 解放
	//---------------------------------------------------
	public virtual void Destroy()
	{
		if (swipe_ != null)
		{
			swipe_ = null;
		}
	}
}
