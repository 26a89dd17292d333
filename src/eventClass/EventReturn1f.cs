/*
 * Returns the party to town. The first Update adds the return bonus to CommonData.Popular locally,
 * sends the same bonus with ApiReturn1F and fades out. Once both finish, the server's unit and
 * floor data replace the local copies and the run counters are set to zero.
 */
namespace Event
{
	// 曖昧wiki基盤資料備考.xlsx
	// 『6-4A6-3. 1層へ帰還再生条件』
	// 死亡画面から市街へ戻るイベント
	public struct Return1f
	{
	    private enum State
	    {
	        START,
	        WAIT,
	        END,
	    }
	    
	    bool done_; public bool Done { get{ return done_; } private set{ done_ = value; } }
	    State state_;
	    Web.ApiReturn1F api_ret_1f_;
	    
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
				int bonus = GameCalc.GetReturn1fBonus();
				CommonData.Popular += bonus;
	            api_ret_1f_ = new Web.ApiReturn1F( bonus );
		        InGameFade.Out();
		        state_ = State.WAIT;
	            break;

	        case State.WAIT:
		        if( InGameFade.Done && api_ret_1f_.Done )
		        {
		            // ユニットステータスを保存
		            foreach( var it in api_ret_1f_.Result.unit ) HeroData.UpdateData( it );
					FloorData.Clear();
					FloorData.AddDataList( api_ret_1f_.Result.floor_data );
		        	CommonData.Kill = 0;
		        	CommonData.Escape = 0;
		        	CommonData.UseSkill = 0;
		        	SaveData.PlaySec = 0;
		        	SaveData.KillNum = 0;	// FloorNumはワールドマップに帰るので不要


					api_ret_1f_ = null;
					state_ = State.END;
					// Main is unpaused and Done is set only after the API result has been applied.
					// END has no case, so later Updates do nothing.
					Main.Pause = false;
					Done = true;
		        }
	            break;
	        }
	    }
	}
}
