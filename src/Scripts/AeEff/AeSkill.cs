/// <summary>
/// Holds two separate index sets that both start at 0, so one number names different parts in each
/// set. SKILL_0 to SKILL_9 run 0 to 9. The frame and stone pairs run 0 to 17 from level 9 down to
/// level 1: frame n is 2 × (9 − n) and its stone is the next value. For example, SKILLFRAME_7 = 2 ×
/// 2 = 4 and SKILLSTONE_7 = 5.
/// </summary>
public class AeSkill{
	/// <summary>
	/// SKILL_0 has no label, but the set still runs 0 to 9 without gaps. These are const, so code
	/// compiled against this class keeps the old numbers until it is rebuilt.
	/// </summary>
	public const int SKILL_0 = 0;
	// 1: friend skill reel
	public const int SKILL_1 = 1;
	// 2: enemy skill reel
	public const int SKILL_2 = 2;
	// 3: unit skill reel
	public const int SKILL_3 = 3;
	// 4: cut-in back ground
	public const int SKILL_4 = 4;
	// 5: full screen blue flush
	public const int SKILL_5 = 5;
	// 6: BG sephiroth blue
	public const int SKILL_6 = 6;
	// 7: BG sephiroth red
	public const int SKILL_7 = 7;
	// 8: BG sephiroth white
	public const int SKILL_8 = 8;
	// 9: Mjolnir
	public const int SKILL_9 = 9;
	// 0: skill frame9
	public const int SKILLFRAME_9 = 0;
	// 1: skill stone9
	public const int SKILLSTONE_9 = 1;
	// 2: skill frame8
	public const int SKILLFRAME_8 = 2;
	// 3: skill stone8
	public const int SKILLSTONE_8 = 3;
	// 4: skill frame7
	public const int SKILLFRAME_7 = 4;
	// 5: skill stone7
	public const int SKILLSTONE_7 = 5;
	// 6: skill frame6
	public const int SKILLFRAME_6 = 6;
	// 7: skill stone6
	public const int SKILLSTONE_6 = 7;
	// 8: skill frame5
	public const int SKILLFRAME_5 = 8;
	// 9: skill stone5
	public const int SKILLSTONE_5 = 9;
	// 10: skill frame4
	public const int SKILLFRAME_4 = 10;
	// 11: skill stone4
	public const int SKILLSTONE_4 = 11;
	// 12: skill frame3
	public const int SKILLFRAME_3 = 12;
	// 13: skill stone3
	public const int SKILLSTONE_3 = 13;
	// 14: skill frame2
	public const int SKILLFRAME_2 = 14;
	// 15: skill stone2
	public const int SKILLSTONE_2 = 15;
	// 16: skill frame1
	public const int SKILLFRAME_1 = 16;
	// 17: skill stone1
	public const int SKILLSTONE_1 = 17;
}
