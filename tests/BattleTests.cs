/*
 * Battle tests that run the game and steer its random rates through CommonData and the random
 * seed. Damage checks call GameCalc.DamageCalc twice per seed, resetting the seed before each call
 * so normal and skill damage use the same draws. Other tests wait for floors to change, crests to
 * be picked up, chests to open or heroes to fall, then compare CommonData, the unsent save data
 * and hero state. The last test checks money drops and owl odds without starting a run.
 */
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

// バトル (J13-J16): 階の戦い、スキルクレストとスキル、宝箱、倒れた勇者
public class BattleTests
{
    // J13: 階の敵を倒すとお金が入って次の階を読み、ドロップは送るデータに残る。まれに 1 階とばす。
    // 与ダメージは乱数で 1.0-1.1 倍、スキルは威力 % を掛ける
    [Fact]
    public void AWonFloorPaysItsKillsAndLoadsTheNext()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            var hero = InGame.HeroList.First(h => h.Ready).Hero;
            var enemy = InGame.EnemyList.First(e => e.Ready).Enemy;
            var damage = Enumerable.Range(0, 50).Select(seed =>
            {
                UnityEngine.Random.InitState(seed);
                int normal = GameCalc.DamageCalc(hero, enemy);
                UnityEngine.Random.InitState(seed);
                return (normal, skill: GameCalc.DamageCalc(hero, enemy, true));
            }).ToList();
            // Across 50 seeds the highest normal hit must reach at least 1.05 of the lowest and
            // stay within 1.1, with 1 of slack for rounding.
            Assert.InRange(damage.Max(d => d.normal), damage.Min(d => d.normal) * 1.05f - 1, damage.Min(d => d.normal) * 1.1f + 1);
            // どちらも丸めるので、ずれは (威力 + 1) / 2 まで
            float power = hero.Skill.Power / 100f, error = (power + 1) / 2;
            Assert.All(damage, d => Assert.InRange(d.skill, d.normal * power - error, d.normal * power + error));

            long money = CommonData.Money;
            Assert.True(run.Until(() => CommonData.Floor == 2));
            Assert.True(CommonData.Kill > 0);
            // Each kill on floor 1 pays DropMoney(1), which is 10 at rate 1.
            Assert.Equal(money + CommonData.Kill * GameCalc.DropMoney(1), CommonData.Money);
            string unsent = UnsentData.JsonFile;
            Assert.Contains("\"floor\":2", unsent);
            // The money gain sits in a JSON string nested inside the unsent data, hence the
            // escaped quotes.
            Assert.Contains("\\\"money\\\":" + (CommonData.Money - money), unsent);
            Assert.True(run.Until(() => InGame.Playing));
            Assert.Equal(EnemyData.GetList(2).Length, InGame.EnemyList.Count(e => e.Ready));

            // A skip rate of 1 forces the skip, so the floor after 2 must be 4.
            CommonData.Skip1FRate = 1;
            Assert.True(run.Until(() => CommonData.Floor != 2));
            Assert.Equal(4, CommonData.Floor);
        }
    }

    // J15, J14: 落ちたクレストをタップで拾い、勇者をタップしてスキルを出す。
    // クレストがない、倒れている、スキルを待っている勇者はタップしても出ない
    [Fact]
    public void APickedUpCrestFiresTheSkillOfATappedHero()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            // No item drops and a raised crest rate make the next drop a crest.
            CommonData.ItemDropRate = 0;
            CommonData.FindSkillCrestRate = 20;
            var hero = InGame.HeroList.First(h => h.Ready);
            string name = hero.Spine.GameObject.name;
            // Tapping the hero before any crest is held must not use a skill, which the UseSkill
            // check of 0 confirms.
            run.TapObject(name);
            Assert.True(run.Until(() => run.TapObject("SPINE_SKILLSTONE") && CommonData.SkillCrest == 1));
            Assert.Equal(0, CommonData.UseSkill);
            Assert.True(run.Until(() => InGame.Playing && hero.TapEnable));
            run.TapObject(name);
            Assert.True(run.Until(() => hero.IsSkillAttack, 120));
            Assert.Equal(0, CommonData.SkillCrest);
            Assert.Equal(1, CommonData.UseSkill);

            CommonData.SkillCrest = 1;
            Assert.True(hero.TapEnable);
            hero.StartSkill();
            // A hero already starting a skill is no longer tappable even with a crest in hand.
            Assert.False(hero.TapEnable);
            var other = InGame.HeroList.First(h => h.Ready && h != hero && h.TapEnable);
            // Taking away all of another hero's HP makes that hero untappable too.
            other.Hero.SubHp(other.Hp);
            Assert.False(other.TapEnable);
        }
    }

    // J16: 宝箱が開くと中身が入る。かばんが一杯なら開かずに知らせる
    [Fact]
    public void AChestAddsItsItemUnlessTheBagIsFull()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            CommonData.ItemDropRate = 100;
            // Items count by quantity, weapons by entry.
            int Bag() => ItemData.GetList().Sum(i => i.Num) + WeaponData.GetList().Count;
            int bag = Bag();
            Assert.True(run.Until(() => Bag() > bag));

            // Setting the caps to the current counts makes the bag full for the next chest.
            CommonData.ItemMax = ItemData.GetList().Count;
            CommonData.WeaponMax = WeaponData.GetList().Count;
            bag = Bag();
            Assert.True(run.Until(() => run.OnScreen("Your bag is full") || run.OnScreen("No room for weapons")));
            run.Frames(60);
            Assert.Equal(bag, Bag());
        }
    }

    // 倒れた勇者は (ランク + 1) 階休んで、その階を過ぎると HP 満タンで戻る
    [Fact]
    public void AFallenHeroSitsOutRankPlusOneFloorsAndComesBackWhole()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            // The lowest-rank hero sits out the fewest floors; rank 1, for example, rests 2
            // floors.
            var hero = InGame.HeroList.Where(h => h.Ready).OrderBy(h => h.Hero.Origin.Rank).First();
            var data = hero.Hero;
            data.SubHp(data.Hp);
            Assert.Equal(data.Origin.Rank + 1, data.EscapeFloor);
            Assert.True(run.Until(() => hero.IsDead));
            Assert.True(CommonData.DeadCount >= 1);

            int back = CommonData.Floor + data.EscapeFloor;
            Assert.True(run.Until(() => CommonData.Floor == back && InGame.Playing));
            Assert.Equal(0, data.EscapeFloor);
            Assert.Equal(data.HpMax, data.Hp);
            Assert.False(hero.IsDead);
        }
    }

    // 背景が 1 つしかない表でも、次のエリア (11 階) の背景が決まる
    [Fact]
    public void AOneRowBackgroundTableServesTheNextArea()
    {
        if (Isolated.Run(this)) return;
        // Only the first three lines of the background table are kept, giving the single-row table
        // this test is about.
        using (var run = GameRun.EditedData("RESBGBATTLELIST", lines => lines.Take(3)))
        {
            run.Play();
            Id.Atlas atlas = Id.Atlas.STATUS;
            // The lookup runs on a task with a 5 second wait, so a loop that never ends fails the
            // test instead of hanging it.
            var area = System.Threading.Tasks.Task.Run(() => atlas = BgData.GetAtlasId(11));
            Assert.True(System.Threading.SpinWait.SpinUntil(() => area.IsCompleted, 5000));
            Assert.Equal((Id.Atlas)OriginBgBattle.GetData(0).AtlasID, atlas);
        }
    }

    // 同じ所に重なった味方どうしは、位置が壊れずに離れる
    [Fact]
    public void HeroesOnTheSameSpotMoveApart()
    {
        if (Isolated.Run(this)) return;
        var a = new CharacterHero();
        var b = new CharacterHero();
        a.WorldPos = b.WorldPos = new UnityEngine.Vector3(300, 100, 0);
        a.Ai.CheckAiPos(b);
        Assert.Equal(300, a.WorldPos.x);
        // From the same point the hero keeps x 300 and moves only in y.
        Assert.NotEqual(100, a.WorldPos.y);
    }

    // GameCalc: 落とすお金 (階の 2 乗 / 10 + 9 の切り上げ × 倍率)、フクロウは 100 回に 18 回 (0-17)
    [Fact]
    public void GameCalcRules()
    {
        CommonData.MoneyDropRate = 1;
        // ceil(1²/10 + 9) = ceil(9.1) = 10; for floor 15, ceil(22.5 + 9) = 32.
        Assert.Equal(10, GameCalc.DropMoney(1));
        Assert.Equal(32, GameCalc.DropMoney(15));
        CommonData.MoneyDropRate = 2;
        // Rounding comes before the rate: 32 × 2 = 64, not ceil(63) = 63.
        Assert.Equal(64, GameCalc.DropMoney(15));

        for (int seed = 0; seed < 200; seed++)
        {
            UnityEngine.Random.InitState(seed);
            // Range(0, 100) gives 0 to 99, so values 0 to 17 are 18 chances in 100.
            bool owl = UnityEngine.Random.Range(0, 100) <= 17;
            UnityEngine.Random.InitState(seed);
            Assert.Equal(owl, GameCalc.IsOwlAppear());
        }
    }
}
