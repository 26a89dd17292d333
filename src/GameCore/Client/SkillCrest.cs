/// <summary>
/// Tappable skill stone at a given world position; tapping starts its extinction and adds one to
/// CommonData.SkillCrest, capped at CommonData.MaxSkillCrest.
/// </summary>
public class SkillCrest : TapDestroyObject {
	public SkillCrest(UnityEngine.Vector3 pos) : base(100f) {
		WorldPos = pos;
		CreateSpine(Id.Prefab.SPINE_SKILLSTONE, UnityEngine.Color.black, UnityEngine.Color.black);
		spine_.SetMotion(ID.MOTION.IDLE, true, 0);
	}
	
	public static SkillCrest Create(UnityEngine.Vector3 pos) {
		return new SkillCrest( pos );
	}
	
	public override void Tap(){
		base.Tap();
		Complete();
	}
	
	void Complete() {
		CommonData.SkillCrest++;
		if(CommonData.SkillCrest > CommonData.MaxSkillCrest) CommonData.SkillCrest = CommonData.MaxSkillCrest;
	}
}
