/*
 * Makes a list object vanish when tapped: Tap disables further taps and starts extinction, and
 * Update destroys the object once extinction finishes.
 */
using UnityEngine;


public class TapDestroyObject : SpineObject {
	protected bool tap_enable_ = true;

	public TapDestroyObject(float size) : base(size) {
		TapPriority = 2;
	}

	protected override void Update() {
		if(!tap_enable_ && spine_.IsEndExtinction) Destroy();
	}

	public override void Tap() {
		tap_enable_ = false;
		spine_.Extinction();
	}

	public override bool TapEnable {
		get {
			return tap_enable_;
		}
	}
}
