/// <summary>
/// Owl that spawns at x between 1296 and 1944, height 480, and drifts left 80 units per second
/// while the game is unpaused. Tapping it pauses Main, plays an owl ad and polls until the ad
/// finishes to unpause.
/// </summary>
public class OwlObject : TapDestroyObject {
	private OwlObject() : base(100f) {
		WorldPos = new UnityEngine.Vector3(1080f * UnityEngine.Random.Range(1.2f, 1.8f), 480f, 0f);
		CreateSpine(Id.Prefab.SPINE_OWL, UnityEngine.Color.cyan, UnityEngine.Color.cyan);
		spine_.SetMotion(ID.MOTION.IDLE, true, 0);
	}

	public static OwlObject Create() {
		return new OwlObject();
	}
	protected override void Update() {
		base.Update();
		if(!Ready || InGame.Pause) return;
		WorldPos += UnityEngine.Vector3.left * 80.0f * UnityEngine.Time.deltaTime;
	}

	public override void Tap() {
		base.Tap();
		Main.Pause = true;
		Ads.PlayOwl();
		Garrimex.Task.Create(CheckFinish, Garrimex.Priority.SYSTEM_SCENE_MAIN);
	}
	
	void CheckFinish() {
		Ads.Update();
		if(Ads.Finish) {
			Main.Pause = false;
			Garrimex.Task.ClearSelf();
		}
	}
}
