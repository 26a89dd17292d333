/*
 * Wall-clock countdown: Begin sets an end time, Second gives the whole seconds left (never below
 * 0), and End reports expiry.
 */
using System;

public struct Timer
{
	DateTime	end_;
	
	public void Begin( int second )
	{
		end_ = DateTime.Now.AddSeconds( second );
	}
	
	public int Second
	{
		get{
			double sec = ( end_ - DateTime.Now ).TotalSeconds;
			if( sec < 0 ){
				return 0;
			}
			return (int)sec;
		}
	}
	
	public bool End
	{
		get{
			return ( end_ - DateTime.Now ).TotalSeconds <= 0;
		}
	}
}
