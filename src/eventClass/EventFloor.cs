/*
 * Plays the floor event script with a boss and a hero. Start puts the boss into script slot 1. The
 * first Update puts the first ready, living hero into slot 0 and starts the FLOOR script. Done
 * turns true once the script player goes inactive. Because this is a struct, calling Update on a
 * copy advances only that copy.
 */
namespace Event
{
	// 曖昧wiki基盤資料備考.xlsx
	// 『6-4A6-4. 0層開始イベント再生条件』
	// 『6-4. 1F初回到達』
	public struct Floor
	{
	    private enum State
	    {
	        START,
	        SCRIPT,
	        END,
	    }
	    
	    
	    bool done_; public bool Done { get{ return done_; } private set{ done_ = value; } }
	    State state_;
	    
		// 起動する瞬間
	    public void Start( CharacterEnemy boss )
	    {
	        Script.Data.Enemy = boss.Enemy.Origin;
	        Script.Data.Chara[1].Spine = SpineController.Create( boss.Enemy, Garrimex.Layer.EVENT, ID.MOTION.IDLE );
	        state_ = State.START;
			Done = false;
	    }
	    
		// 更新する
	    public void Update()
	    {
	        switch( state_ )
	        {
	        case State.START:
	        	{
			        CharacterHero chara = null;
		        	foreach( var it in InGame.HeroList )
		        	{
		        		if( !it.Ready ) continue;
		        		if( it.IsDead ) continue;
		        		
				        chara = it;
						break;
		        	}
			        
			        Script.Data.Chara[0].Spine = SpineController.Create( chara.Hero, Garrimex.Layer.EVENT, ID.MOTION.IDLE );
			        Script.Data.Chara[0].Hero = chara.Hero.Origin;
			        Script.Player.Start( Id.Bytes.FLOOR );
			        state_ = State.SCRIPT;
				}
				break;
				
	        case State.SCRIPT:
	            if( !Script.Player.Active )
	            {
					Done = true;
					state_ = State.END;
	            }
	            break;
	        }
	    }
	}
}
