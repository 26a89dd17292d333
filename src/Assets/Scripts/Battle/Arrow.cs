/*
 * Flies one arrow effect from its owner to a target. Shoot sets the flight rate and arc height.
 * Update, called each frame, waits in READY for the prefab, moves and tilts the arrow in MOVE by
 * the elapsed fraction, and in HIT returns the object and raises Hit. Hit stays true until the
 * next Shoot or Stop.
 */
using UnityEngine;

public class Arrow
{
	/// <summary>
	/// Static, so it is shared by every arrow and set again by every constructor.
	/// </summary>
	static bool init_;

	const float ROT_START =  32768/8;
	const float ROT_END   = -32768/8;

	enum State
	{
		NONE,
		READY,
		MOVE,
		HIT,
	};
	
	private Garrimex.Prefab prefab_;
	private Character owner_;
	private GameObject go_;
	
	private Character target_;
	private State state_;
	private float time_rate_;
	private float time_;
	private float parabola_;
	private Quaternion rot_ = Quaternion.identity;

	private Arrow(Character owner)
	{
		this.Hit = false;
		prefab_ = Loader.Prefab.LoadAsync(Id.Prefab.SPINE_WPI_ARROW_02);
		init_   = true;
		owner_  = owner;
	}


    public static Arrow Create(Character owner)
    {
		return new Arrow(owner);
    }
	
	public void Destroy()
	{
		if (go_ != null)
		{
			Garrimex.UnityEx.Delete(go_);
			go_ = null;
		}
		prefab_ = null;
	}
	
	/// target : 飛んでいく先
	/// speed  : 矢の速度
	public void Shoot(Character target, float speed = 500)
	{
		// target must be non-null. Its position is read here only for the distance; MOVE follows
		// the target's current position each frame.
		target_      = target;
		
		// Example: speed 500 and distance 250 give time_rate_ 2, so the flight lasts 0.5 seconds
		// and parabola_ is 100 / 2 = 50. Longer flights get higher arcs.
		float distance = (target_.WorldPos - owner_.WorldPos).magnitude;

		// 待機時間を速度で算出
		time_rate_   = speed / distance;
		
		// speed == 1秒で飛ぶ時間として算出
		parabola_    = 100 / time_rate_;
		
        // 回転を初期化する
        rot_.z = Garrimex.Math.Sin(ROT_START);
        rot_.w = Garrimex.Math.Cos(ROT_START);
		
		time_        = 0;
		state_       = State.READY;
		
		// Updateの度にアタックプロセスから見られるため、これ以上見ないように変更
		this.Hit   = false;
	}
	
	public bool Hit { get; private set; } // 矢が目的地に到達したら
	
	// 矢をキャンセル
	public void Stop()
	{
		if (go_ != null)
		{
			prefab_.ReturnObject(go_);
			go_ = null;
		}
		state_ = State.NONE;
		this.Hit = false;
	}
	
	public void Update()
	{
		switch (state_)
		{
			case State.READY: // エフェクトが準備できたら移動
				{
					if (prefab_.Ready == true)
					{
						if (init_ == true) // 矢は最初のときだけ
						{
							// The sorting order is set on the prefab's Object before an instance
							// is taken from it with GetObject.
							var mr = prefab_.Object.GetComponent<MeshRenderer>();
							mr.sortingOrder = 950; // 950に設定しておかないと、動画のところなどででエフェクトが隠れる
						}
						
						// 矢のゲームオブジェクトを生成する
						go_ = prefab_.GetObject();
						Garrimex.UnityEx.SetParent(go_, SpineManager.RootObject);
						
						// プレイヤーの中心点を設定
						Vector3 center = new Vector3(0, owner_.CenterY, 0) + SpineManager.Camera;
						
						// 最初の化の位置はプレイヤーの中心点に設定
						go_.transform.localPosition = owner_.WorldPos + center;
						
						state_ = State.MOVE;
						go_.transform.localRotation = owner_.RotationDir * rot_;
					}
				}
				break;
			case State.MOVE:
				{
					time_ += Time.deltaTime;
					float raw = time_ * time_rate_;
					
					if (raw >= 1.0f)
					{
						// Clamping to 1 places the arrow exactly on the target this frame. HIT is
						// then handled on the next Update.
						raw   = 1.0f;
						state_ = State.HIT;
					}
					
					// プレイヤーの中心点を設定
					Vector3 center = new Vector3(0, owner_.CenterY + Garrimex.Math.Sin(raw * 32768) * parabola_, 0) + SpineManager.Camera;
					go_.transform.localPosition = owner_.WorldPos + (target_.WorldPos - owner_.WorldPos) * raw + center;
					
					// At raw 1 the angle is 4096 - 8192 = -4096, which equals ROT_END.
					rot_.z = Garrimex.Math.Sin(raw * -(32768/4) + ROT_START);
					rot_.w = Garrimex.Math.Cos(raw * -(32768/4) + ROT_START);
					
					go_.transform.localRotation = owner_.RotationDir * rot_;
				}
				break;
			case State.HIT: // 到達
				{
					prefab_.ReturnObject(go_);
					go_ = null;
					
					state_ = State.NONE;
					this.Hit = true;
				}
				break;
		}
	}
}
