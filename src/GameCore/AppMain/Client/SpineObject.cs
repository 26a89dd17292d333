/*
 * Base for world objects drawn with a SpineController and kept in a circular doubly linked list
 * whose sentinel is SpineManager.Entry. CreateSpine builds the controller, and once it is ready
 * ReadySpine parents it under the manager root. UpdateBase, run by the manager each frame, calls
 * the subclass Update, then places the object at WorldPos plus the camera offset, sets draw order
 * from height and records whether it is on screen.
 */
using UnityEngine;

using Garrimex;

public class SpineObject {
	public Vector3 WorldPos;
	public int TapPriority = 0;
	public SpineObject Prev;
	public SpineObject Next;
	protected SpineController spine_;
	private float size_;
	private float size_half_;
	private float center_y_;
	private float front_ = 1f;
	
	public SpineObject(float size) {
		Ready = false;
		Loading = false;
		Size = size;
		Front = 1f;
		// Links this object just before the sentinel, at the tail of the list.
		Prev = SpineManager.Entry.Prev;
		Next = SpineManager.Entry;
		Next.Prev = this;
		Prev.Next = this;
	}
	
	public SpineObject() {
		Ready = false;
		Loading = false;
		Size = 0f;
		// Sentinel constructor: a list of one that points to itself.
		Prev = Next = this;
	}
	
	public void Destroy() {
		DeleteSpine();
		Ready = false;
		Prev.Next = Next;
		Next.Prev = Prev;
		Next = null;
		Prev = null;
	}

	public bool Ready {
		get;
		protected set;
	}
	
	public bool InCamera {
		get;
		private set;
	}
	
	public SpineController Spine {
		get {
			return spine_;
		}
	}
	
	public bool Loading {
		get;
		protected set;
	}
	
	public bool Visible {
		get {
			return Ready ? spine_.Visible : false;
		}
		set {
			if(Ready) spine_.Visible = value;
		}
	}

	public float Size {
		get {
			return size_;
		}
		protected set {
			// For size 100, SizeHalf is 50 (tap radius and screen margin) and CenterY is 75.
			size_ = value;
			size_half_ = size_ * 0.5f;
			center_y_ = size_ * 0.75f;
		}
	}

	public float SizeHalf {
		get {
			return size_half_;
		}
	}

	public float CenterY {
		get {
			return center_y_;
		}
	}
	
	public virtual bool TapEnable {
		get {
			return false;
		}
	}

	public float Front {
		get {
			return front_;
		}
		protected set {
			front_ = value;
			if(Ready) spine_.Scale = new Vector3(front_, 1f, 1f);
		}
	}

	public void CreateSpine(Id.Prefab id, Color color1, Color color2) {
		spine_ = SpineController.Create(id, color1, color2);
		spine_.Visible = true;
		if(spine_.Ready) {
			Ready = true;
			ReadySpine();
		}
		else {
			Loading = true;
			// LoadSpine polls each run until the controller is ready, then clears its task.
			Task.Create(LoadSpine, Priority.USER_READY);
		}
	}

	public void DeleteSpine() {
		if(spine_ != null) {
			spine_.Destroy();
			spine_ = null;
		}
		
		Ready = false;
	}

	void LoadSpine() {
		if(spine_ == null) {
			Loading = false;
			Task.ClearSelf();
		}
		else if(spine_.Ready) {
			Loading = false;
			Ready = true;
			ReadySpine();
			Task.ClearSelf();
		}
	}
	
	protected virtual void ReadySpine() {
		UnityEx.SetParent(spine_.GameObject, SpineManager.RootObject);
		spine_.GameObject.transform.localPosition = WorldPos + SpineManager.Camera;
		spine_.Scale = new Vector3(front_, 1f, 1f);
	}
	
	public void UpdateBase() {
		if(!Ready) {
			InCamera = false;
			return;
		}
		
		Update();
		// Update may destroy the object, so Ready is checked again.
		if(Ready) {
			// Lower Y draws later; e.g. Y 480 gives order 420. A screen x within 540 plus half the
			// size counts as in camera.
			spine_.SortingOrder = 900 - (int)WorldPos.y;
			Vector3 pos = WorldPos + SpineManager.Camera;
			spine_.GameObject.transform.localPosition = pos;
			InCamera = pos.x > -540f - size_half_ && pos.x < 540f + size_half_;
			if(spine_.GameObject.activeInHierarchy) Disp();
		}
	}

	protected virtual void Disp() { }
	protected virtual void Update() { }

	public virtual void Tap() { }
	public virtual void ChangeFloor() {
		Destroy();
	}
}
