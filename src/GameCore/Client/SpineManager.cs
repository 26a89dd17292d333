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

		if(!InGame.Pause && InGame.Playing && !Event.Manager.Active && Garrimex.Touch.Edge(0) && Garrimex.Touch.Y(0) > 192f) {
			float x1 = Garrimex.Touch.X(0);
			float y1 = Garrimex.Touch.Y(0);
			int tap_priority = -1;
			float dis_sqr = float.MaxValue;
			SpineObject topSpine = null;

			SpineObject spine_2 = SpineManager.Entry.Next;
			while(spine_2 != SpineManager.Entry) {
				if(!spine_2.TapEnable || !spine_2.Ready || !spine_2.InCamera || spine_2.TapPriority < tap_priority) {
					spine_2 = spine_2.Next;
					continue;
				}

				Vector3 posda = spine_2.Spine.Position;
				posda.x -= x1;
				posda.y += spine_2.CenterY + 576f - y1;
				float newDis_sqr = posda.x * posda.x + posda.y * posda.y;
				if(!(newDis_sqr >= dis_sqr && spine_2.TapPriority == tap_priority)) 
					if(!(newDis_sqr > spine_2.SizeHalf * spine_2.SizeHalf)) {
					dis_sqr = newDis_sqr;
					tap_priority = spine_2.TapPriority;
					topSpine = spine_2;
				}
				spine_2 = spine_2.Next;
			}
			
			if(topSpine != null) topSpine.Tap();
		}
	}

	public static Vector3 Camera = new Vector3(-540f, -384f, 0f);
	public static SpineObject Entry = new SpineObject();
	private static Task task_;
	private static Task.Func df;
}
