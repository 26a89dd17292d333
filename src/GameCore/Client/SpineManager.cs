/*
 * Static owner of all SpineObjects: Init creates the root GameObject and a task that runs Update
 * each frame. Update walks the list from the sentinel Entry, then resolves at most one tap per
 * touch edge. OnDestroy clears the task, destroys every listed object and deletes the root.
 */
using UnityEngine;
using Garrimex;

public class SpineManager {
	public static GameObject RootObject;

	public SpineManager() {
	}

	public static bool Visible {
		get {
			return RootObject.activeSelf;
		}
		set {
			if(RootObject != null && RootObject.activeSelf != value) RootObject.SetActive(value);
		}
	}
	
	public static void ChangeFloor() {
		SpineObject spine = SpineManager.Entry.Next;
		while(spine != SpineManager.Entry) {
			// next is read first because the call may unlink spine.
			SpineObject next = spine.Next;
			spine.ChangeFloor();
			spine = next;
		}
	}

	public static void Init() {
		RootObject = new GameObject("InGameSpine");
		task_ = Task.Create(Update, Priority.USER_SPINE_UPDATE);
	}

	public static void OnDestroy() {
		if(task_ != null) {
			task_.Clear();
			task_ = null;
		}
		while(SpineManager.Entry.Next != SpineManager.Entry) SpineManager.Entry.Next.Destroy();
		if(RootObject != null) {
			UnityEx.Delete(RootObject);
			RootObject = null;
		}
	}

	static void Update() {
		SpineObject spine = SpineManager.Entry.Next;
		while(spine != SpineManager.Entry) {
			SpineObject next = spine.Next;
			spine.UpdateBase();
			spine = next;
		}

		if(!InGame.Pause && InGame.Playing && !Event.Manager.Active && Garrimex.Touch.Edge(0) && Garrimex.Touch.Y(0) > Config.INGAME_Y) {
			float x1 = Garrimex.Touch.X(0);
			float y1 = Garrimex.Touch.Y(0);
			int tap_priority = -1;
			float dis_sqr = float.MaxValue;
			SpineObject topSpine = null;

			SpineObject candidate = SpineManager.Entry.Next;
			while(candidate != SpineManager.Entry) {
				// Candidates with a lower priority than the current best are skipped.
				if(!candidate.TapEnable || !candidate.Ready || !candidate.InCamera || candidate.TapPriority < tap_priority) {
					candidate = candidate.Next;
					continue;
				}

				Vector3 offset = candidate.Spine.Position;
				offset.x -= x1;
				offset.y += candidate.CenterY + Config.IN_GAME_CAMERA_Y - y1;
				float newDis_sqr = offset.x * offset.x + offset.y * offset.y;
				// Accepts when closer or of higher priority, and within SizeHalf: size 100 gives
				// radius squared 2500, so a touch 30 across and 40 off the centre (2500) still
				// hits, while an equal-priority candidate at the same distance does not replace
				// it.
				if(!(newDis_sqr >= dis_sqr && candidate.TapPriority == tap_priority)) 
					if(!(newDis_sqr > candidate.SizeHalf * candidate.SizeHalf)) {
					dis_sqr = newDis_sqr;
					tap_priority = candidate.TapPriority;
					topSpine = candidate;
				}
				candidate = candidate.Next;
			}
			
			if(topSpine != null) topSpine.Tap();
		}
	}

	public static Vector3 Camera = new Vector3(-540f, -384f, 0f);
	public static SpineObject Entry = new SpineObject();
	private static Task task_;
	private static Task.Func df;
}
