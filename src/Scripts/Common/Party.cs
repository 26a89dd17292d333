/*
 * Keeps the party slots in SaveData.PartyId in step with the in-game hero at the same index and
 * with each hero's PartyIndex. A slot value of 0 means empty. LoadHero rebuilds the party from
 * saved ids. EntryAutoHero fills empty slots, and RefreshHero and ChangeAutoHero swap escaped
 * heroes out, each taking the first ready hero from HeroData.GetList. AutoHeroIcon keeps icon
 * animations matching each hero's state.
 */
using UnityEngine;
using Garrimex;
using ID;

/// <summary>
/// パーティー関連.
/// </summary>
public static class Party
{
    /// <summary>
    /// ユニットをパーティーに加える.
    /// </summary>
    public static void In(HeroData unit, int index)
    {
        // index must be a valid slot. PartyIndex is set before the in-game hero is created because
        // the slot is looked up through it.
        SaveData.PartyId[index] = unit.Id;
        unit.PartyIndex = index;
		InGame.HeroList[unit.PartyIndex].Create(unit.Id);
    }

    /// <summary>
    /// ユニットをパーティーから一時撤退させる.
    /// </summary>
    public static void StartWithdrawal(HeroData unit)
	{
		InGame.HeroList[unit.PartyIndex].Withdrawal();
    }

    /// <summary>
    /// ユニットがパーティーから撤退中か.
    /// </summary>
    public static bool IsWithdrawal(HeroData unit)
    {
        return InGame.HeroList[unit.PartyIndex].IsWithdrawal;
    }

    /// <summary>
    /// ユニットをパーティーから完全撤退させる.
    /// </summary>
    public static void Out(HeroData unit)
    {
		// Delete runs before PartyIndex is reset to -1, because the slot lookup needs it.
		InGame.HeroList[unit.PartyIndex].Delete();
        SaveData.PartyId[unit.PartyIndex] = 0;
        unit.PartyIndex = -1;
		unit.IconSpine.SetMotion(MOTION.IDLE, true);
    }

    /// <summary>
    /// パーティー人数を取得.
    /// </summary>
    public static int Count
	{
        get
        {
            int count = 0;
            // Any id above 0 counts as a member, the same test CheckActive uses.
            foreach (var id in SaveData.PartyId) {
                if (id > 0) {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// 指定の配置にキャラが存在するかチェック.
    /// </summary>
    public static bool CheckActive(int index)
    {
        return SaveData.PartyId[index] > 0;
    }

	public static void LoadHero()
	{
		// Heroes whose EscapeFloor is not 0 are cleared from their saved slot and shown idle. The
		// rest are placed back and shown walking.
		for (int i = 0; i < SaveData.PartyId.Length; ++i) {
			if (SaveData.PartyId [i] == 0) {
				continue;
			}
			int id = SaveData.PartyId [i];
			HeroData hero = HeroData.GetData (id);

			if (hero.EscapeFloor == 0) {
				SaveData.PartyId [i] = hero.Id;
				hero.PartyIndex = i;
				InGame.HeroList[hero.PartyIndex].Create(hero.Id);
				hero.IconSpine.SetMotion(MOTION.WALK, true);

				// A hero saved with 0 HP still rejoins, and then InitDeadProcess sets its
				// EscapeFloor.
				if(hero.Hp <= 0){
					hero.InitDeadProcess();
				}
			} else {
				SaveData.PartyId [i] = 0;
				hero.IconSpine.SetMotion(MOTION.IDLE, true);
			}
		}
	}

	public static void RefreshHero()
	{
        // Empty slots are filled first, then escaped heroes on ready slots are replaced. The loop
        // stops as soon as no ready hero is left.
        EntryAutoHero();

		foreach(var hero in InGame.HeroList) {
			if (hero.Ready && hero.Hero.EscapeFloor > 0) {
				HeroData entry = GetReadyHero();

				if (entry == null) {
					break;
				}

				// The index is copied before Out, because Out sets PartyIndex to -1.
				int index = hero.Hero.PartyIndex;
				Party.Out(hero.Hero);
				Party.In (entry, index);
			}
		}
    }

    public static void EntryAutoHero()
	{
        for (int i = 0; i < SaveData.PartyId.Length; ++i) {
            if (!Party.CheckActive(i)) {
                HeroData entry = GetReadyHero();

                if (entry == null) {
                    break;
                }
                Party.In(entry, i);
            }
        }
    }

	public static void ChangeAutoHero()
	{
		foreach(var hero in InGame.HeroList) {
			// This is the same swap as RefreshHero, but only for heroes that are not Playing, and
			// empty slots are not filled.
			if (hero.Ready && !hero.Playing && hero.Hero.EscapeFloor > 0) {
				HeroData entry = GetReadyHero();

				if (entry == null) {
					break;
				}

				int index = hero.Hero.PartyIndex;
				Party.Out(hero.Hero);
				Party.In (entry, index);
			}
		}
	}

    public static void AutoHeroIcon()
    {
        foreach(var hero in InGame.HeroList) {
            if (!hero.Ready) {
                continue;
            }
			// Dead, escaped heroes drop to idle, and heroes back at the start position with
			// EscapeFloor 0 walk again. The MotionId check avoids restarting a motion that is
			// already playing.
			if (hero.IsDead && hero.Hero.EscapeFloor > 0 && hero.Hero.IconSpine.MotionId == MOTION.WALK) {
				hero.Hero.IconSpine.SetMotion(MOTION.IDLE, true);
			} else if (hero.IsStartPos && hero.Hero.EscapeFloor == 0 && hero.Hero.IconSpine.MotionId == MOTION.IDLE) {
				hero.Hero.IconSpine.SetMotion(MOTION.WALK, true);
			}
        }
    }

    private static HeroData GetReadyHero()
    {
        // Takes the first match in HeroData.GetList order. Returns null when no hero is outside
        // the party, alive and not escaped.
        foreach (HeroData hero in HeroData.GetList()) {
            if (hero.PartyIndex == -1 && !hero.IsDead && hero.EscapeFloor == 0) {
                return hero;
            }
        }
        return null;
    }
}
