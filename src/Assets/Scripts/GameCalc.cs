/*
 * Pure game formulas: time and number formatting, damage, healing, drop chances, stat curves,
 * level-up costs and return bonuses. Most results go through Round or RoundLong, which add 0.5 and
 * truncate. Many formulas also read global rates from CommonData, so the same inputs can give
 * different results as that state changes.
 */
using System; // System.Mathを使うため
using UnityEngine;

public static class GameCalc
{
	/// <summary>
	/// 時間を[プレイ時間・時～][プレイ時間・分～][プレイ時間・秒 ～]の形式に変換
	/// </summary>
	static public string TimeConversion(int		time)		
	{
		int		hour = time / 3600;
		time %= 3600;
		int		minute = time / 60;
		time %= 60;
		int		second = time;
		
		// e.g. 3725 seconds gives "01:02:05"; hours have no cap and use more digits past 99.
		return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, 
		                     minute > 59 ? 59 : minute, 
		                     second > 59 ? 59 : second);
	}

	/// <summary>
	/// 数値を[G][M][K]を使い、小数点切り捨てした形式に変換
	/// </summary>
	static public string NumUnitConversion(long		num)		
	{
		// Each threshold is ten times its divisor, so a unit is used only when two or more digits
		// remain; e.g. 9999 stays "9999", 12345 becomes "12K", and 12345678 becomes "12M".
		if(num >= 10000000000000000L){
			num  = num / 1000000000000000L;
			return num.ToString() + "P";
		}
		else if(num >= 10000000000000L){
			num  = num / 1000000000000L;
			return num.ToString() + "T";
		}
		else if(num >= 10000000000L){
			num  = num / 1000000000L;
			return num.ToString() + "G";
		}
		else if(num >= 10000000L){
			num /= 1000000;
			return num.ToString() + "M";
		}
		else if(num >= 10000){
			num /= 1000;
			return num.ToString() + "K";
		}else{
			return num.ToString();
		}
	}

	/// <summary>
	/// 数値[digit]桁に満たない場合[#00FFFF]+[#FFFFFF]を付ける
	/// </summary>
	static public string NumLimitCheckConversion(int digit ,long	number)		
	{
		long limit = 1;
		string cyan = "#00FFFF+#FFFFFF";

		for(int i=0;i<digit;i++)
		{
			limit *= 10;
		}
		// Values below 10^digit are returned as they are. Larger values become digit nines plus
		// the colour text; e.g. digit 3 and 1500 give "999#00FFFF+#FFFFFF".
		if(limit > number)
		{
			return number.ToString();
		}

		long val = 9;
		long sub = 0;
		for(int i=0;i<digit;i++)
		{
			sub+=val;
			val*=10;
		}

		return sub.ToString() + cyan;
	}
	


	
	//与ダメージ算出
	//attacker 	攻撃者
	//defender	防御者
	public static int DamageCalc(HeroData attacker,EnemyData defender,bool skill = false)
	{
		// A hero hitting an enemy uses the heavier boss reductions when the enemy is a boss.
		return DamageCalc(attacker,defender,skill,defender.Origin.IsBoss);
	}

	public static int DamageCalc(EnemyData attacker,HeroData defender,bool skill = false)
	{
		// An enemy hitting a hero never uses boss reductions, but it adds its type's UniqueAtk to
		// its attack.
		return DamageCalc(attacker,defender,skill, false,
		                  attacker.Origin.OriginType.UniqueAtk);
	}

	private static int DamageCalc(CharaData attacker,CharaData defender,bool skill,
	                     bool boss,int unique=0)
	{
		// Skill Power is a percentage, so 150 gives a factor of 1.5.
		float skillpower = skill ? attacker.OriginBase.OriginSkill.Power *0.01f : 1.0f;	//アクティブスキル考慮
		float CorrectionValue = 1.0f;//補正値

		
		//属性補正
		if(boss)
		{
			if(attacker.OriginBase.Element == defender.OriginBase.Element)
			{
				CorrectionValue-=0.5f;
			}
			
			//武器種補正
			if(attacker.Weapon != null
			   &&defender.Weapon != null
			   && attacker.Weapon.Origin.Type == defender.Weapon.Origin.Type)
			{
				CorrectionValue-=0.35f;
			}
		}else{
			if(attacker.OriginBase.Element == defender.OriginBase.Element)
			{
				CorrectionValue-=0.2f;
			}
			
			//武器種補正
			if(attacker.Weapon != null
			   &&defender.Weapon != null
			   && attacker.Weapon.Origin.Type == defender.Weapon.Origin.Type)
			{
				CorrectionValue-=0.15f;
			}
		}

		// Weakness is checked after the reductions and stacks with them; e.g. a non-boss target
		// with the same weapon type that is weak to the element gives 1 - 0.15 + 0.5 = 1.35.
		if (attacker.OriginBase.Element == defender.OriginBase.Weak) {
			CorrectionValue+=0.5f;
		}
		
		int atk = attacker.Attack + unique;
		// The float Random.Range includes both ends, so rnd lies between 1.0 and 1.1.
		float rnd = UnityEngine.Random.Range(0.1f,0.2f) + 0.9f;
		
		// e.g. attack 200, no skill, correction 1.0 and rnd 1.05 give 210.
		return Round(atk * skillpower * rnd * CorrectionValue);
	}

	//回復量算出
	public static int CalcHeal(CharaData		user)
	{
		// Integer division truncates, so Power 7 heals 1.
		return user.Power /4;
	}

	//スキルによる回復量算出
	public static int CalcHealSkill(CharaData		user)
	{
		return user.Power;
	}

	//ドロップするお金計算
	public static int DropMoney(int floor)
	{
		// e.g. floor 10 gives 10*10*0.1+9 = 19; the drop rate is then applied and the result
		// truncated.
		int money = (int)(Mathf.Ceil(((float)floor * floor * 0.1f)+9.0f));
		return (int)(money * CommonData.MoneyDropRate);
	}

	public static bool IsDrop(HeroData hero)
	{
		// The int Random.Range leaves out its upper bound, so random is 0 to 99 and calc is a
		// percent chance.
		int random = UnityEngine.Random.Range(0,100);

	    // e.g. find 100 gives 10 + 10 = 20, a 20% chance when ItemDropRate is 1; the cap keeps it
	    // at most 55%.
	    float find_rev = 10.0f + GameCalc.FindCalc(hero) * 0.1f; 
		float calc = find_rev*CommonData.ItemDropRate;
		if(calc > 55.0f)
		{
			calc = 55.0f;
		}
		return (calc > random);
	}

	public static bool IsSkillCrestDrop(HeroData hero)
	{
		int random = UnityEngine.Random.Range(0,100);
		
		// Same shape as IsDrop, with a base of 5 and a cap of 60.
		float find_rev = 5.0f+ GameCalc.FindCalc(hero) * 0.1f; 
		float calc = find_rev*CommonData.FindSkillCrestRate;
		if(calc > 60.0f)
		{
			calc = 60.0f;
		}
		return (calc > random);
	}

	//フクロウの出現確率
	public static bool IsOwlAppear()
	{

		int random = UnityEngine.Random.Range(0,100);
		int appear = 17;
		// The >= test lets 0 through 17 pass, so the chance is 18 in 100.
		return (appear >= random);
	}

	public static int FindCalc(HeroData hero)
	{
		return FindCalc(hero.Origin.Find,hero.Lv);
	}

	//============================================================
	//攻撃力算出
	//atk_base		アビリティ攻撃力base
	//weapon_power	武器の攻撃力
	//weapon_lv		武器Lv
	//============================================================
	public static int AttackCalc(int atk_base,int weapon_power,int weapon_lv,float rate)
	{
		// e.g. base 100, power 50, level 10 and rate 1 give 10*(1+0.06*10) + 10 = 26.
		float calc = atk_base*0.1f * (1.0f + (0.05f + weapon_power*0.0002f ) * weapon_lv)
		             + weapon_power * 0.2f;
	
		calc *= rate;
	    	
		return Round(calc);
	}
	
	public static int PowerCalc(int attack,int hp_max)
	{
		return Round(attack + hp_max * 0.2f);
	}

	//============================================================
	//武器の戦力算出
	//============================================================
	public static int WeaponPowerCalc(WeaponData weapon)
	{
		// Ends as 1.1^(Rank+1); e.g. rank 0 gives 1.1 and rank 2 gives 1.331.
		float CostRev = 1.1f;
		for(int i=0;i<weapon.Origin.Rank;++i)
		{
			CostRev *= 1.1f;
		}

		return Round(weapon.Origin.Power + weapon.Lv * CostRev);
	}

	//============================================================
	//hp算出
	//============================================================
	public static int HpCalc(CharaData chara)
	{
		int hp_base = chara.OriginBase.HpBase;
		int lv = chara.Lv;
		return HpCalc(hp_base, lv);
	}

	public static int HpCalc(int hp_base, int lv)
	{
		// e.g. base 100 at level 10 gives 50*(1+0.11*10) = 105.
		return Round(hp_base*0.5f * (1.0f + (0.09f + hp_base*0.0002f)*lv));
	}

	//============================================================
	//発見算出
	//============================================================
	public static int FindCalc(int find,int lv)
	{
		return find + lv;
	}


	//小数点以下切り捨て
	public static long RoundLong(float v)
	{
		// The cast truncates toward zero, so positive values round half up (2.5 gives 3) but -2.5
		// gives -2.
		return (long)(v + 0.5f);
	}
	public static int Round(float v)
	{
		return (int)(v + 0.5f);
	}

	public static long GetShopMoneyADS()
	{
		// The result is scaled by 100 and capped at 100,000,000 below.
		long money = RoundLong((CommonData.Floor*CommonData.Floor) / OriginInitial.GetData("ShopADSFactorSub").InitValueInt
			+ OriginInitial.GetData("ShopADSFactorAdd").InitValueInt) * 100; 
		if (money >= 100000000) {
			money = 100000000;
		}
		return money; 
	}

	public static long GetShopMoney()
	{
		long calc = OriginInitial.GetData("PayMoneyCalcBase").InitValueInt;
		float calc_floor = CommonData.Floor / 10.0f;
		// 10 times Floor/10 gives back the floor, so e.g. floor 25 pays 25 times the base.
		return calc * (long)(10.0f * calc_floor);
	}

	//武器Lv上げ
	//必要なSP算出
	public static long WeaponLvUpCost(WeaponData data,int up_lv)
	{
		float a = data.Lv;
		float b = data.Lv + up_lv;
		
		// b(b+1)(2b+1) is six times the sum of squares up to b, so the difference prices each new
		// level by its square, plus 9 per level; e.g. level 1 up by 1 costs 24 + 9 = 33 before the
		// rate.
		long cost = RoundLong((b*(b+1)*(2*b+1) - a*(a+1)*(2*a+1)) + 9 * (b - a));
		cost = (long)(cost * CommonData.PowUpCostRate);
		
		return cost;
	}
	public static long HeroLvUpCost(HeroData hero,int up_lv)
	{
		float a = hero.Lv;
		float b = hero.Lv + up_lv;
		
		// Same curve divided by 18; e.g. level 1 up by 1 gives 24/18 + 9 ≈ 10.33, rounded to 10.
		long cost = RoundLong(((b*(b+1)*(2*b+1)) - (a*(a+1)*(2*a+1))) / 18.0f + 9 * (b - a) );
		cost = (long)(cost * CommonData.PowUpCostRate);
		
		return cost;
	}

	public static int EscapeFloorCalc(HeroData data)
	{
		//撤退した時の階
		return data.Origin.Rank + 1;
	}
	public static int DeadFloorCalc(HeroData data)
	{
		//撤退した時の階
		return data.Origin.Rank + 1;
	}
	public static int PowerRank(int value)
	{
		// Lower return values mean stronger: 650 and up gives 0, and below 250 gives 3.
		if(value >= 650)
		{
			return 0;
		}
		else if(value >= 400)
		{
			return 1;
		}
		else if(value >= 250)
		{
			return 2;
		}
		return 3;
	}
	public static int FindRank(int value)
	{
		if(value >= 500)
		{
			return 0;
		}
		else if(value >= 300)
		{
			return 1;
		}
		else if(value >= 150)
		{
			return 2;
		}
		return 3;
	}

	public static int GetEscapeBonus(int count)
	{
		// Close to 100/6, so six escapes give 100.
		return (int)(count*16.666668f);
	}
	public static int GetSkillBonus(int count)
	{
		// Truncation means fewer than 50 skill uses add nothing.
		return (int)(count*0.02f);
	}
	public static int GetReturn1fBonus()
	{
		int kill   = CommonData.Kill;
		// Works out to PlaySec/450; e.g. one hour (3600 s) adds 8.
		int playsec= (int)((SaveData.PlaySec*0.016666668f)*0.06666667f*2.0f);
		int escape = GetEscapeBonus(CommonData.Escape);
		int skill  = GetSkillBonus(CommonData.UseSkill);
	
		// The +100 makes the base multiplier 1.0 when every count is zero.
		float calc = (kill + playsec + escape + skill + 100)*0.01f;
		calc *= CommonData.ContinueBonusRate;
		calc *= CommonData.PopularBonusRate;
		int normal = FloorData.GetData(CommonData.Floor).ReturnBonus;

		return (int)Math.Ceiling(normal * calc);
	}

	public static int GetHeroPopular(HeroData hero)
	{
		// Integer division; the floor of (Rank+1)*10 applies, e.g. RevPoint 50 at level 10 gives
		// 5, raised to 20 for rank 1.
		int pop = hero.Origin.RevPoint * hero.Lv / 100;
		int min = (hero.Origin.Rank+1)*10;
		if(pop < min)
		{
			pop = min;
		}
		return (int)(pop * CommonData.PopularBonusRate);
	}

}
