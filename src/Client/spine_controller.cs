/*
 * Wraps one Spine skeleton object whose prefab loads asynchronously. The constructor requests the
 * prefab and either builds the object at once or registers Load as a polling task that calls
 * CreateObject once the prefab is ready. Until Ready is true, motion, attachment, parent and
 * destroy requests are stored in fields, and CreateObject replays them after building. Once built,
 * the skeleton's UpdateComplete callback drives the extinction effect, which squashes the Y scale
 * to zero over one second.
 */
using UnityEngine;
using Garrimex;

public class SpineController {
	/// <summary>
	/// Maps each ID.MOTION value to its enum name, filled once in the static constructor, so
	/// SetMotion looks up the animation by that name; the skeleton's animations must be named the
	/// same.
	/// </summary>
	public static class MotionData {
		public static string[] Table;
		static MotionData(){
			Table = new string[(int)ID.MOTION.LENGTH];
			for(int i = 0; i < Table.Length; i++){
				Table[i] = ((ID.MOTION)(i)).ToString();
			}
		}
	}
	
	/// <summary>
	/// Shader property IDs resolved once for the two tint colours that CreateObject writes into a
	/// property block.
	/// </summary>
	private static readonly int COLOR1 = Shader.PropertyToID("_Color1");
	private static readonly int COLOR2 = Shader.PropertyToID("_Color2");
	
	private SpineController(){
		GameObject = new UnityEngine.GameObject();
		GameObject.name = "Spine";
	}

	private SpineController(Id.Prefab id, UnityEngine.Color color1, UnityEngine.Color color2) {
		{
			prefab_id_ = id;
			color1_ = color1;
			color2_ = color2;

			// Ready stays false until CreateObject finishes; if the prefab is already loaded the
			// object is built here, otherwise Load is polled by the task.
			Ready = false;
			prefab_ = Loader.Prefab.LoadAsync(prefab_id_);
			if(prefab_.Ready) CreateObject();
			else Task.Create(Load, Priority.SYSTEM_SCENE_MAIN);
		}
	}
	
	public static SpineController Create(Id.Prefab id, UnityEngine.Color color1, UnityEngine.Color color2) {
		return new SpineController( id, color1, color2 );
	}
	
	public static SpineController Create(OriginChara origin, Layer layer = Layer.DEFAULT, ID.MOTION animation = ID.MOTION.IDLE) {
		// Uses only the first prefab listed on the origin.
		SpineController spine = new SpineController(origin.Prefabs[0], origin.Color, origin.Color2);
		spine.SetMotion(animation, true);
		spine.Layer = layer;
		return spine;
	}
	
	public static SpineController Create(CharaData chara, Layer layer = Layer.DEFAULT, ID.MOTION animation = ID.MOTION.IDLE) {
		OriginChara origin = chara.OriginBase;
		SpineController spine = new SpineController(chara.Prefab, origin.Color, origin.Color2);
		if(chara.Weapon != null)
		{
			// The weapon image string is passed as both the slot name and the attachment name.
			spine.SetAttachment(chara.Weapon.Origin.Image, chara.Weapon.Origin.Image);
		}
		
		spine.SetMotion(animation, true);
		spine.Layer = layer;
		return spine;
	}
	
	/// <summary>
	/// Before the object exists only destroy_ is set, and CreateObject then drops the prefab
	/// instead of instantiating it.
	/// </summary>
	public void Destroy () {
		if(Ready){
			SubWeaponAttachment();
			UnityEx.Delete(GameObject);
			prefab_ = null;
			GameObject = null;
			extinction_ = false;
		}
		else {
			destroy_ = true;
		}
	}
	
	public UnityEngine.GameObject GameObject
	{
		get;
		private set;
	}

	public UnityEngine.Vector3 Scale {
		get {
			// Returns zero scale before the object is built.
			if(!Ready) return UnityEngine.Vector3.zero;
			return GameObject.transform.localScale;
		}
		set {
			if(!Ready) return;
			GameObject.transform.localScale = value;
		}
	}
	
	public UnityEngine.Vector3 Position {
		get {
			return GameObject.transform.localPosition;
		}
		set {
			GameObject.transform.localPosition = value;
		}
	}
	
	public Spine.Unity.SkeletonAnimation Animation
	{
		get;
		private set;
	}
	
	public bool Ready
	{
		get;
		private set;
	}
	
	public float TrackTime {
		set {
			if(track_entry_ == null) return;
			track_entry_.TrackTime = value;
		}
	}
	
	public float AnimationTime {
		get {
			if(track_entry_ == null) return 0f;
			return track_entry_.AnimationTime;
		}
	}
	
	public float AnimationEnd {
		get {
			if(track_entry_ == null) return 0f;
			return track_entry_.AnimationEnd;
		}
	}
	
	public bool IsEndAnimation {
		get {
			// With no track entry both times are 0, so this reports true.
			return AnimationTime < AnimationEnd ? false : true;
		}
	}
	
	public float TimeScale {
		get {
			return Animation != null ? Animation.AnimationState.TimeScale : 0f;
		}
		set {
			if(Animation != null) Animation.AnimationState.TimeScale = value;
		}
	}
	
	public bool Visible {
		get {
			return visible_;
		}
		set {
			// Kept in visible_ so CreateObject can apply it to an object built later.
			visible_ = value;
			if(GameObject != null) GameObject.SetActive(value);
		}
	}
	
	public bool IsEndExtinction {
		get {
			// True whenever no extinction is running, including before one has been started.
			return !extinction_;
		}
	}
	
	public int SortingOrder {
		get {
			return sorting_order_;
		}
		set {
			if(sorting_order_ == value) return;
			sorting_order_ = value;
			if(Ready) mesh_renderer_.sortingOrder = sorting_order_;
		}
	}
	
	public Layer Layer {
		get {
			return layer_;
		}
		set {
			layer_ = value;
			if(GameObject != null && GameObject.layer != (int)layer_) GameObject.layer = (int)layer_;
		}
	}

	public ID.MOTION MotionId {
		get {
			// ID.MOTION.LENGTH means no motion has been requested yet.
			return motion_id_;
		}
	}

	void CreateObject() {
		// A Destroy request made while loading ends here: no GameObject is created, and Ready is
		// set so later calls take the built path.
		if(destroy_)
		{
			destroy_ = false;
			prefab_ = null;
			Ready = true;
			return;	//削除
		}
		
		GameObject = prefab_.GetObject();

		//親設定
		if(parent_ != null) {
			UnityEx.SetParent(GameObject, parent_);
			parent_ = null;
		}
		
		GameObject.transform.localScale = UnityEngine.Vector3.one;
		GameObject.SetActive(visible_);
		GameObject.layer = (int)layer_;

		Animation = GameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
		// Hooks Update to the skeleton's UpdateComplete so extinction advances with each skeleton
		// update.
		Animation.UpdateComplete += Update;

		//武器スロット
		sub_slots_ = new System.Collections.Generic.List<Spine.Slot>();
		Spine.ExposedList<Spine.Slot> slots = Animation.skeleton.Slots;
		// Collects slots named with the WPI_ or Weapon prefix or the _first suffix;
		// SubWeaponAttachment empties these.
		foreach(Spine.Slot slot in slots){
			string str = slot.ToString();
			if(str.StartsWith("WPI_")) sub_slots_.Add(slot);
			else if(str.StartsWith("Weapon")) sub_slots_.Add(slot);
			else if(str.EndsWith("_first")) sub_slots_.Add(slot);
		}

		//マテリアルカラー
		mesh_renderer_ = GameObject.GetComponent<MeshRenderer>();
		MaterialPropertyBlock block = new MaterialPropertyBlock();
		block.SetColor(COLOR1, color1_);
		block.SetColor(COLOR2, color2_);
		mesh_renderer_.SetPropertyBlock(block);
		mesh_renderer_.sortingOrder = sorting_order_;
		
		// Ready must be set before the calls below, since SubWeaponAttachment, SetMotion and
		// SetAttachment check it and would otherwise only store the request again.
		Ready = true;
		
		//サブウエポンのアタッチを解除
		SubWeaponAttachment();
		
		if(motion_id_ != ID.MOTION.LENGTH)
		{
			SetMotion(motion_id_, motion_loop_, motion_track_);
		}
		if(attach_)
		{
			attach_ = false;
			SetAttachment(attach_slot_, attach_name_);
			attach_slot_ = attach_name_ = null;
		}
	}
	void Update(Spine.Unity.ISkeletonAnimation animated){
		if(extinction_) UpdateExtinction();
	}
	
	/// <summary>
	/// Polled task that clears itself once the prefab reference is gone, or once the prefab has
	/// loaded and the object has been built.
	/// </summary>
	void Load(){
		if(prefab_ == null)
		{
			Garrimex.Task.ClearSelf();
			return;
		}
		if(prefab_.Ready)
		{
			CreateObject();
			Garrimex.Task.ClearSelf();
			return;
		}
	}

	void UpdateExtinction() {
		// frame_ counts seconds; when it reaches 1 the Y scale is forced to 0, the timer resets
		// and extinction_ clears, which IsEndExtinction then reports.
		frame_ += UnityEngine.Time.deltaTime;
		UnityEngine.Vector3 scale = GameObject.transform.localScale;
		scale.y = 1f - Garrimex.Math.Sin(16384f * frame_);
		if(frame_ >= 1f){
			frame_ = 0f;
			scale.y = 0f;
			extinction_ = false;
		}
		GameObject.transform.localScale = scale;
	}
	
	public void SetInit(UnityEngine.Vector3 pos, float scale = 1f) {
		GameObject.transform.localPosition = pos;
		GameObject.transform.localScale = new UnityEngine.Vector3(scale, scale, scale);
	}
	
	public void ResetScale(){
		GameObject.transform.localScale = UnityEngine.Vector3.one;
	}

	public void SetMotion(ID.MOTION name, bool loop, int track_index = 0) {
		// The id is always recorded; before Ready, loop and track are stored too, and CreateObject
		// replays the call.
		motion_id_ = name;
		if(Ready)
		{
			track_entry_ = Animation.state.SetAnimation(track_index, MotionData.Table[(int)(name)], loop);
		}
		else
		{
			motion_loop_ = loop;
			motion_track_ = track_index;
		}
	}
	
	public void AddMotion(ID.MOTION name, bool loop, float delay = 0f, int track_index = 0) {
		// Queues after the current animation instead of replacing it, and has no Ready check, so
		// Animation must already exist.
		track_entry_ = Animation.state.AddAnimation(track_index, MotionData.Table[(int)(name)], loop, delay);
	}
	
	public void SetAttachment(string slot_name, string attach_name) {
		// Clears every collected weapon slot first, so only the named slot keeps a weapon
		// attachment; a slot the skeleton lacks is ignored. Before Ready only the latest request
		// is kept.
		if(Ready)
		{
			SubWeaponAttachment();
			if(Animation.skeleton.FindSlot(slot_name) != null)
			{
				Animation.skeleton.SetAttachment(slot_name, attach_name);
			}
		}
		else
		{
			attach_ = true;
			attach_slot_ = slot_name;
			attach_name_ = attach_name;
		}
	}
	
	public void SetParent(UnityEngine.GameObject parent) {
		if(Ready)
		{
			UnityEx.SetParent(GameObject, parent);
		}
		else
		{
			parent_ = parent;
		}
	}
	
	public void Move(UnityEngine.Vector3 move) {
		GameObject.transform.position += move;
	}
	
	public void Rename(int id) {
		// Drops the first six characters of the prefab enum name and appends the id in brackets,
		// e.g. id 3 gives name[3].
		string name = prefab_id_.ToString().Substring(6);
		GameObject.name = name + "[" + id + "]";
	}
	
	public void SubWeaponAttachment(){
		if(Ready)
		{
			foreach(Spine.Slot slot in sub_slots_){
				slot.Attachment = null;
			}
		}
	}
	
	public void Extinction(){
		extinction_ = true;
		frame_ = 0f;
	}
	
	

	private Prefab prefab_;
	private Id.Prefab prefab_id_;
	private UnityEngine.Color color1_;
	private UnityEngine.Color color2_;
	
	private UnityEngine.MeshRenderer mesh_renderer_;

	private Spine.TrackEntry track_entry_;
	
	private bool extinction_ = false;
	private float frame_ = 0f;
	private System.Collections.Generic.List<Spine.Slot> sub_slots_;

	private bool visible_ = false;
	private Layer layer_ = Layer.DEFAULT;

	private bool motion_loop_ = false;
	private int motion_track_ = 0;
	private ID.MOTION motion_id_ = ID.MOTION.LENGTH;

	private bool attach_ = false;
	private string attach_slot_ = null;
	private string attach_name_ = null;
	
	/// <summary>
	/// Pending parent, applied and cleared by CreateObject.
	/// </summary>
	private UnityEngine.GameObject parent_ = null;

	private bool destroy_ = false;
	private int sorting_order_ = 0;
}
