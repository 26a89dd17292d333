/*
 * Turns a quest type and two integer options into an effect object that, when activated, writes a
 * bonus into shared CommonData settings. System.Create picks the effect class. Each SetActive call
 * keeps the better of its own value and the stored one, so activating a weaker effect never lowers
 * a bonus already in place. Most constructors turn a percent into a multiplier of (up + 100) /
 * 100, so 20 becomes 1.2. QuestCompleteUp and Skip1F use up / 100 instead, so 30 becomes 0.3, and
 * CostCut uses 1 - rate / 100, so 25 becomes 0.75.
 */
using UnityEngine;

namespace QuestEffect
{
	/// <summary>
	/// The base SetActive does nothing, so a plain Base instance is a no-effect quest; Value is
	/// only set by BraveTeam.
	/// </summary>
	public class Base
	{
		public int Value;

		public virtual void SetActive()
		{
		}

	}

	public class AddSkillCrest : Base
	{
		private int count_;

		public AddSkillCrest(int count)
		{
			this.count_ = count;
		}

		public override void SetActive()
		{
			// Raises the cap only; a smaller count leaves it unchanged.
			if (this.count_ > CommonData.MaxSkillCrest)
			{
				CommonData.MaxSkillCrest = this.count_;
			}
		}
	}

	public class BraveTeam : Base
	{
		public BraveTeam(int up)
		{
			this.Value = up;
		}

		public override void SetActive()
		{
		}
	}

	public class CostCut : Base
	{
		private float rate_;

		public CostCut(int cut_rate)
		{
			// For example, a cut of 25 gives 0.75; SetActive keeps the smaller rate, so the
			// largest cut wins.
			this.rate_ = (1f - cut_rate * 0.01f);
		}

		public override void SetActive()
		{
			if (CommonData.PowUpCostRate > this.rate_)
			{
				CommonData.PowUpCostRate = this.rate_;
			}
		}
	}

	public class FindSkillCrest : Base
	{
		private float rate_;

		public FindSkillCrest(int up)
		{
			this.rate_ = (up + 100f) * 0.01f;
		}

		public override void SetActive()
		{
			this.Update();
		}
		
		private void Update()
		{
			if (this.rate_ > CommonData.FindSkillCrestRate)
			{
				CommonData.FindSkillCrestRate = this.rate_;
			}
		}
	}

	public class GameSpeedUp : Base
	{
		private float rate_;

		public GameSpeedUp(int up)
		{
			this.rate_ = (up + 100f) * 0.01f;
		}

		public override void SetActive()
		{
			if (this.rate_ > CommonData.GameSpeedRate)
			{
				CommonData.GameSpeedRate = this.rate_;
				// The speed change is applied through Main.ChangeSpeed only when the rate actually
				// rises.
				Main.ChangeSpeed();
			}
		}
	}

	public class HeroPowerUp : Base
	{
		private ID.JOB_TYPE type_;

		private float rate_;

		public HeroPowerUp(int type, int up)
		{
			// The first option chooses the job by its enum value; the second is the percent bonus.
			this.type_ = (ID.JOB_TYPE)type;
			this.rate_ = (up + 100f) * 0.01f;
		}

		public override void SetActive()
		{
			// On a rise, the new rate is stored per job and written as AttackRate on every
			// existing hero whose base job matches.
			if (this.rate_ > CommonData.GetPowUpRate(this.type_))
			{
				CommonData.SetPowUpRate(this.type_, this.rate_);
				var list = HeroData.GetList();
				foreach (HeroData heroData in list)
				{
					if (heroData.OriginBase.Job == this.type_)
					{
						heroData.AttackRate = this.rate_;
					}
				}
			}
		}
	}

	public class ItemDropUp : Base
	{
		private float rate_;

		public ItemDropUp(int up_rate)
		{
			this.rate_ = (up_rate + 100f) * 0.01f;
		}

		public override void SetActive()
		{
			if (this.rate_ > CommonData.ItemDropRate)
			{
				CommonData.ItemDropRate = this.rate_;
			}
		}
	}

	public class MoneyDropUp : Base
	{
		private float rate_;

		public MoneyDropUp(int up)
		{
			this.rate_ = (up + 100f) * 0.01f;
		}

		public override void SetActive()
		{
			if (this.rate_ > CommonData.MoneyDropRate)
			{
				CommonData.MoneyDropRate = this.rate_;
			}
		}
	}

	public class QuestCompleteUp : Base
	{
		private float rate_;

		public QuestCompleteUp(int up)
		{
			// Stays a fraction (30 gives 0.3), not the 1.3 that the multiplier effects would give.
			this.rate_ = up * 0.01f;
		}

		public override void SetActive()
		{
			if (this.rate_ > CommonData.QuestCompleteRate)
			{
				CommonData.QuestCompleteRate = this.rate_;
			}
		}
	}

	public class Skip1F : Base
	{
		private float rate_;

		public Skip1F(int skip_rate)
		{
			// Stays a fraction like QuestCompleteUp (30 gives 0.3).
			this.rate_ = skip_rate * 0.01f;
		}

		public override void SetActive()
		{
			if (this.rate_ > CommonData.Skip1FRate)
			{
				CommonData.Skip1FRate = this.rate_;
			}
		}
	}

	public class System
	{

		private static void Init()
		{
		}

		private static void OnDestroy()
		{
		}

		/// <summary>
		/// Most types use opt1 alone; HeroPowerUp uses both options and BraveTeam uses only opt2.
		/// Several types yield a plain no-effect Base, and any type not listed yields null.
		/// </summary>
		public static Base Create(ID.QUEST_TYPE type, int opt1, int opt2)
		{
			switch (type)
			{
				case ID.QUEST_TYPE.QTYP_0001:
				case ID.QUEST_TYPE.QTYP_0002:
						return new Base();
				case ID.QUEST_TYPE.QTYP_0004:
					return new Base();
				case ID.QUEST_TYPE.QTYP_0003:
						return new HeroPowerUp(opt1,opt2);
				case ID.QUEST_TYPE.QTYP_0005:
						return new MoneyDropUp(opt1);
				case ID.QUEST_TYPE.QTYP_0006:
						return new ItemDropUp(opt1);
				case ID.QUEST_TYPE.QTYP_0007:
						return new Skip1F(opt1);
				case ID.QUEST_TYPE.QTYP_0008:
						return new QuestCompleteUp(opt1);
				case ID.QUEST_TYPE.QTYP_0009:
						return new GameSpeedUp(opt1);
				case ID.QUEST_TYPE.QTYP_0010:
						return new FindSkillCrest(opt1);
				case ID.QUEST_TYPE.QTYP_0011:
						return new CostCut(opt1);
				case ID.QUEST_TYPE.QTYP_0012:
						return new AddSkillCrest(opt1);
				case ID.QUEST_TYPE.QTYP_0100:
						return new BraveTeam(opt2);
				case ID.QUEST_TYPE.QTYP_0200:
				case ID.QUEST_TYPE.QTYP_0300:
						return new Base();
				default:
						return null;
			}
		}
	}
}
