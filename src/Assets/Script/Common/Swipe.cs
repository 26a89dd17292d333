/*
 * Vertical list scrolling with snapping. Set defines the item spacing and scroll range. Update,
 * called each frame, follows a drag that started on layer_, then coasts with decaying velocity and
 * snaps Pos to a multiple of distance_. DispScrollBar draws a bar beside the layer. After every
 * Update, Pos lies between 0 and max_pos_.
 */
using UnityEngine;
using Garrimex;

public class Swipe {
	float		distance_;
	float		rdistance_;
	float		min_speed_;
	float		max_pos_;
	float		min_pos_;
	AeLayer		layer_;
	bool		swiping_;
	float		pos_;
	float		add_;
    bool        slide_;
    
    float       bar_pos_;
    float       bar_size_;
    
    bool        fix_ = true;
	
	public Garrimex.ColorEx ScrollBarBaseColor = (Garrimex.ColorEx)0x00000080u;
	public Garrimex.ColorEx ScrollBarColor = (Garrimex.ColorEx)0x80FFFFFFu;
	public float ScrollBarSpace = 6f;
	public float ScrollBarSize = 20f;
    
    public Swipe() {
        Pos = 0f;
	}

    public bool Slide {
        get
        {
            return slide_;
        }
    }

    public float Pos {
        get;
        private set;
    }
	
	//	項目間の間隔
	//	ウインドウを切り取る箇所までに何項目あるか
	//	全項目数
	public void Set( float distance, int view, int max, AeLayer layer, float pos = 0f ) {
		distance_	= distance;
		// A distance of 90 gives rdistance_ 1/90 and a min_speed_ of 3 per frame, one thirtieth of
		// an item spacing.
		rdistance_	= 1f / distance;
		min_speed_	= distance * ( 1f / 30f );
		layer_		= layer;
		// With 10 items, 4 visible and distance 90, max_pos_ is 540. When the visible count covers
		// all items, the list is fixed and no bar is drawn.
		max_pos_	= distance * ( max - view );
		
		fix_ = max_pos_ <= 0;
		
		if ( fix_ ) {
			max_pos_ = 0;
		} else {
			// bar_size_ is the visible fraction (4/10 = 0.4). bar_pos_ maps Pos onto the thumb's
			// travel: 0.6 / 540 per unit, so the full range of Pos covers the whole track.
			bar_size_ =  (float)view / max;
			bar_pos_ = ( 1f - bar_size_ ) / max_pos_;
		}
		
		min_pos_	= 0;

		Pos			= pos;

		if ( Pos > max_pos_ ) {
			Pos = max_pos_;
		}

		if ( Pos < min_pos_ ) {
			Pos = min_pos_;
		}
		
		add_		= 0;
	}

    public void Update() {
        //	上では何もしていない
		if ( !swiping_ ) {
			//	上でタッチされた
			if ( layer_.Push ) {
				// The drag starting Pos is kept so the drag is applied as an offset from the
				// touch's start Y.
				swiping_		= true;
			    
				pos_			= Pos;
				add_			= 0;
			} else if ( slide_ ) {
				//	スライドしていたら
				if ( 0 < add_ && add_ <= min_speed_ ) {
					// A slow forward slide steps by min_speed_ until Pos enters the next slot or
					// passes the end, then snaps to that slot. With distance 90 and min_speed_ 3,
					// Pos goes 85, 88, 91; the floor changes from 0 to 1, so Pos snaps to 90.
					var	r	= System.Math.Floor( Pos * rdistance_ );
					Pos		+= min_speed_;
					var	n	= System.Math.Floor( Pos * rdistance_ );
					
					if ( r != n || Pos > max_pos_ ) {
						Pos		= (float)n * distance_;
						slide_	= false;
					}
				} else if ( -min_speed_ <= add_ && add_ < 0 ) {
					var	r	= System.Math.Ceiling( Pos * rdistance_ );
					Pos		-= min_speed_;
					var	n	= System.Math.Ceiling( Pos * rdistance_ );

					if ( r != n || Pos < min_pos_ ) {
						Pos		= (float)n * distance_;
						slide_	= false;
					}
				} else {
					// Faster motion coasts and loses 5% of its speed each frame, until it falls
					// into one of the snapping bands above.
					Pos		+= add_;
					add_	*= 0.95f;
				}
			}
		} else if ( Garrimex.Touch.Push(0) ) {
			// Pos follows the finger's vertical travel. add_ is a smoothed velocity: 80% of the
			// old value plus 20% of this frame's delta.
			Pos		= pos_ + ( Garrimex.Touch.Y(0) - Garrimex.Touch.StartY(0) );
			add_	= add_ * 0.8f + Garrimex.Touch.DeltaY(0) * 0.2f;
		} else {
            slide_ = true;
			
			// On release, a slow velocity becomes a fixed min_speed_ toward the nearest slot. Pos
			// 130 with distance 90 rounds to 90, so add_ becomes -min_speed_. A faster release
			// keeps its velocity and coasts.
			if ( -min_speed_ < add_ && add_ < min_speed_ ) {
				float	c	= (float)System.Math.Floor( Pos * rdistance_ + 0.5f ) * distance_;
				
				if ( Pos < c ) {
					add_	= min_speed_;
				} else if ( Pos > c ) {
					add_	= -min_speed_;
				}
                else {
                    slide_  = false;
                }
			}

			swiping_	= false;
		}

		// Clamped after every branch, so dragging or coasting past either end stops at the limit.
		if ( Pos >= max_pos_ ) {
			Pos = max_pos_;
		}

		if ( Pos <= min_pos_ ) {
			Pos = min_pos_;
		}
    }
    
    public void DispScrollBar()
    {
        if( fix_ ) {
            return;
        }
        
		// Draws the track down the layer's right edge, inset by ScrollBarSpace, then a thumb whose
		// height is bar_size_ of the track. At Pos 0 the thumb ends at Y3; at max_pos_ it starts
		// at Y0.
		Position4	position	= layer_.Pos;

		float	x			= position.X1 - ScrollBarSpace - ScrollBarSize;
		float	y			= position.Y0;
		float	work_width	= ScrollBarSize;
		float	work_height	= position.Y3 - y;
		
		Fig.Square.Disp( new Garrimex.Rect( x, y, work_width, work_height ), ScrollBarBaseColor );
		
		y			= position.Y3 - work_height * Pos * bar_pos_;
		work_height	*= bar_size_;
			
		y -= work_height;
		
        Fig.Square.Disp( new Garrimex.Rect( x, y, work_width, work_height ), ScrollBarColor );
    }
}
