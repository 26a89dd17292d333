/*
 * Runs the defeat sequence. The first Update sends the defeat API call and starts a fade-out, and
 * WAIT holds until both finish. The result then refreshes hero and floor data, moves the game to
 * the returned floor, and sets up the LOSE script with a surviving hero. Done turns true when that
 * script ends.
 */
using UnityEngine;
using FieldId = System.Int32;
using SkillId = System.Int32;

namespace Event
{
	// 曖昧wiki基盤資料備考.xlsx
	// 『6-4A6-6. 敗北イベント』
	public struct Lose
	{
	    private enum State
	    {
	        START,
	        WAIT,
	        SCRIPT,
	        END,
	    }
	    
	    bool done_; public bool Done { get{ return done_; } private set{ done_ = value; } }
	    State state_;
	    Web.ApiDefeat api_defeat_;
	    
		// 起動する瞬間
	    public void Start()
	    {
	        state_ = State.START;
			Done = false;
	    }
	    
		// 更新する
	    public void Update()
	    {
	        switch( state_ )
	        {
	        case State.START:
	            api_defeat_ = new Web.ApiDefeat();
				
		        InGameFade.Out();
		        state_ = State.WAIT;
	            break;
	            
	        case State.WAIT:
		        if( InGameFade.Done && api_defeat_.Done )
		        {
		            // ユニットステータスを保存
		            foreach( var it in api_defeat_.Result.unit_list ) HeroData.UpdateData( it );
 				    // 階数初期化
 					FloorData.Clear();
					FloorData.AddDataList( api_defeat_.Result.floor_data );
					InGame.ChangeFloor( api_defeat_.Result.floor );	// モデル・音・背景
			        
			        // 生存しているヒーローを探す
			        HeroData hero = null;
		        	foreach( var it in InGame.HeroList )
		        	{
						HeroData h = it.Hero;
						// A hero counts as surviving only if its data exists, it is not dead and
						// its EscapeFloor is 0. The first match in HeroList is used.
						if( h == null || h.IsDead || h.EscapeFloor != 0 ) continue;
						hero = h;
						break;
		        	}
					Script.Data.Chara[0].Spine = SpineController.Create( hero, Garrimex.Layer.EVENT, ID.MOTION.IDLE );
					Script.Data.Chara[0].Hero = hero.Origin;
					// Save 層数
					Script.Data.DownFloor = api_defeat_.Result.back;
					// A back value of 0 becomes floor 1. For example, back 0 gives DownFloor 1,
					// while back 3 stays 3.
					if( Script.Data.DownFloor == 0 ) Script.Data.DownFloor = 1;


					api_defeat_ = null;
					Script.Player.Start( Id.Bytes.LOSE );
					state_ = State.SCRIPT;
		        }
	            break;

	        case State.SCRIPT:
	            if( !Script.Player.Active )
	            {
					state_ = State.END;
					Done = true;
	            }
	            break;
	        }
	    }
	}
}
