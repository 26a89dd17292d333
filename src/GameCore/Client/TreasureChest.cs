/*
 * Chest that opens itself once its spine is ready. ReadySpine enters BOX_A, and Update then
 * branches: with the inventory full it loops the first motion and shows a full-inventory AE text
 * until the chest is past the left screen edge; otherwise it plays motions BOX_A to BOX_D in turn,
 * grants the drop, fades out and deletes itself.
 */
using UnityEngine;
using Garrimex;

public class TreasureChest : SpineObject {
	private TreasureChest(Vector3 world_pos, OriginDropItem drop) : base(100f) {
		WorldPos = world_pos;
		CreateSpine(Id.Prefab.SPINE_BOX, Color.grey, Color.grey);
		drop_ = drop;
	}
	
	public static TreasureChest Create(Vector3 world_pos, OriginDropItem drop) {
		// No chest is made for a null drop.
		if(drop == null) return null;
		return new TreasureChest(world_pos, drop);
	}

	protected override void Update() {
		if(!Ready) return;
		
		switch(state_) {
		case State.BOX_A:
			if(MaxCheck()) {
				env_ = new Text.Environment(64, TextAlignment.Center);
				env_.FontSize = 40;
				env_.SetEdge(4, ColorEx.White);
				
				ae_ = Loader.AePlayer.Load(Id.Ae.ITEMOVER, null, false);
				
				spine_.SetMotion(ID.MOTION.BOX_A, true, 0);
				state_ = State.BOX_OVER_INIT;
				break;
			}
			
			spine_.SetMotion(ID.MOTION.BOX_A, false, 0);
			state_ = State.BOX_B;
			break;
		case State.BOX_B:
			if(spine_.IsEndAnimation) {
				spine_.SetMotion(ID.MOTION.BOX_B, false, 0);
				state_ = State.BOX_C;
			}
			break;
		case State.BOX_C:
			if(spine_.IsEndAnimation) {
				spine_.SetMotion(ID.MOTION.BOX_C, false, 0);
				state_ = State.BOX_D;
			}
			break;
		case State.BOX_D:
			if(spine_.IsEndAnimation) {
				Complete();
				spine_.Extinction();
				state_ = State.END;
			}
			break;
		case State.BOX_OVER_INIT:
			// Waits for the AE asset before setting its text; drop type 0 uses the item-full
			// message, any other type the weapon one.
			if(!ae_.Ready) break;
			end_ = false;
			ae_[AeItemOver.ITEMOVER_TEXT].Environment = env_;
			
			
			string full_text;
			if(drop_.Type == 0) full_text = OriginSysText.GetData("INGAME_ITEM_FULL").Text;
			else full_text = OriginSysText.GetData("INGAME_WEAPON_FULL").Text;
			
			ae_[AeItemOver.ITEMOVER_TEXT].String = full_text;
			ae_.Play();
			state_ = State.BOX_OVER_PLAY;
			break;
		case State.BOX_OVER_PLAY:
			
			OverFontDisp();
			
			if(!end_) break;
			Delete();
			state_ = State.NONE;
			break;
		case State.END:
			if(!spine_.IsEndExtinction) break;
			Delete();
			state_ = State.NONE;
			break;
		}
	}
	
	public void OverFontDisp() {
		if(ae_ == null) return;
		Vector3 pos = WorldPos + SpineManager.Camera;
		// Screen x below -640 ends the display, and Update then deletes the chest.
		if(!end_ && pos.x < -540f - 100f) end_ = true;
		if(end_ || Event.Manager.Active) return;
		
		Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
		ae_.X = pos.x;
		ae_.Y = pos.y + 640f;
		ae_.Disp();
		Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
	}
	
	public bool MaxCheck() {
		// Type 0 is checked against the item cap and type 1 against the weapon cap; any other type
		// is never full.
		if(drop_.Type == 0) {
			if(ItemData.GetList().Count >= CommonData.ItemMax) return true;
		}
		else if(drop_.Type == 1) {
			if(WeaponData.GetList().Count >= CommonData.WeaponMax) return true;
		}
		
		return false;
	}
	
	public void Complete() {
		// Stays 0 unless a weapon is added, and is sent with the drop label and floor.
		int local_id = 0;
		if(drop_.Type == 0) {
			ItemData.AddData(drop_.Item, 1);
		}
		else if(drop_.Type == 1) {
			local_id = (WeaponData.AddWeapon(drop_.Item)).LocalId;
			if(WeaponTab.Instance_ != null) WeaponTab.Instance_.Sort();
		}

		UnsentData.DropItem(drop_.Label, CommonData.Floor, local_id);
	}
	
	public void Delete() {
		Destroy();
		if(ae_ != null) {
			ae_.Delete();
			ae_ = null;
		}
		env_ = null;
	}

	public override void ChangeFloor() {
		// Uses Delete so the AE player is freed along with the spine.
		Delete();
	}
	
	protected override void ReadySpine() {
		base.ReadySpine();
		state_ = State.BOX_A;
	}

	enum State {
		BOX_A,
		BOX_B,
		BOX_C,
		BOX_D,
		BOX_OVER_INIT,
		BOX_OVER_PLAY,
		END,
		NONE
	}
	
	private OriginDropItem drop_;
	
	private Text.Environment env_;
	private AePlayer ae_;
	private bool end_ = false;
	private State state_ = State.NONE;
}
