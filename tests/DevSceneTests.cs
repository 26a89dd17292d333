/*
 * Opens development scenes by name in a GameRun and checks them through the engine log, the last
 * drawn frame and private fields. The shared Open helper takes each scene past the first-run data
 * download and waits for UserEntry.Ready, so every test starts from loaded data. Input goes in as
 * console commands (key, press, slide, screen) through Commands.Do, whose output lands in run.Log.
 */
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;
using Xunit;

// 開発用のシーン: 名前で開き、起動 (データの準備) の後に動く (J45-J48)
public class DevSceneTests
{
    // シーンを開き、新しい端末なのでデータを入れて、シーンの UpdateMain が回り出すまで進める
    static Garrimex.BaseScene Open(GameRun run, string scene)
    {
        run.Start(scene);
        Assert.True(run.Until(() => run.OnScreen("Download the game data?")));
        run.TapText("Download");
        Assert.True(run.Until(() => UserEntry.Ready));
        run.Frames(30);
        // MainScene is the static current scene once the 30 frames have run, not something looked
        // up by the name passed in.
        return Garrimex.BaseScene.MainScene;
    }

    static T Field<T>(object target, string name)
    {
        // Looks only at fields declared on the runtime type of target, so the named private field
        // must be declared there; the cast to T throws if the field holds another type.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    [Fact]
    public void TestWebSendsItsVersionCheck()
    {
        // When Isolated.Run reports true the test returns at once, so the body below runs only on
        // the call where it reports false.
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            var scene = Open(run, "TestWeb");
            var api = Field<Web.ApiCheckVersion>(scene, "api_");
            Assert.True(run.Until(() => api.Done, 100));
            Assert.Equal("1.0", api.Result.resver);
        }
    }

    // キーパッドの 0/1/2 で攻撃・歩き・待ちに替わり、screen の行に出る。知らないキーの名前には答える
    [Fact]
    public void TestSpineKeysSwitchTheAnimationShown()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            Open(run, "TestSpine");
            foreach (var (key, motion) in new[] { ("Keypad0", "ATTACK_01"), ("Keypad1", "WALK"), ("Keypad2", "IDLE") })
            {
                Commands.Do("key " + key);
                Commands.Do("screen");
                // run.Log[^1] is the newest log line, the one screen just wrote; the anchored
                // pattern accepts any integer position but pins the object name and the motion.
                Assert.Matches(@"^  object SPINE_EXPLORER_BW\(Clone\) at \(\d+, \d+\) playing " + motion + "$", run.Log[^1]);
            }
            // Commands.Do still returns true for a key it does not know; the refusal shows only as
            // the log line.
            Assert.True(Commands.Do("key Keypad5"));
            Assert.Equal("unknown key: Keypad5", run.Log[^1]);
        }
    }

    // シーンの uGUI をプレイヤーのコマンドで: BGM を次へ送って鳴らして止め、SE の音量を動かし、勇者を次へ送って読み込む
    [Fact]
    public void SoundDebugButtonsPlayBgmAndStepHeroes()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            Open(run, "SoundDebugManager");
            Commands.Do("press BgmPlayer OnClickNext");
            Commands.Do("press BgmPlayer OnClickPlay");
            // One Next before Play is enough for BgmClips[1] to play, and a second Play on the
            // same clip stops it, which is why only the last log line is checked there.
            Assert.Contains("Audio: play " + SoundSystem.BgmClips[1], run.Log);
            Commands.Do("press BgmPlayer OnClickPlay");
            Assert.Equal("Audio: stop " + SoundSystem.BgmClips[1], run.Log[^1]);
            Commands.Do("slide SePlayer 0.25");
            Commands.Do("press HeroPlayer OnClickNext");
            Commands.Do("press HeroPlayer OnClickPlay");
            run.Frames(30);
            Commands.Do("screen");
            Assert.Contains("  text \"SE  Volume [0.25]\" on SoundDebugManager/SePlayer/VolumeTitle", run.Log);
            Assert.Contains(run.Log, l => l.StartsWith("  text \"HERO [" + OriginHero.GetData(1).Name + "]"));
            Assert.Contains(run.Log, l => l.StartsWith("  object " + OriginHero.GetData(1).Prefab1 + "(Clone)"));
        }
    }

    // 原点に置く型 (4) のスキルエフェクトは、始まりと終わり (thunder_wide)、表と裏 (dark_circle) のどちらの層も原点に出る
    [Fact]
    public void OriginPlacedSkillEffectsShowEveryLayerAtTheOrigin()
    {
        if (Isolated.Run(this)) return;
        // In every row that starts with SEF_THUNDER or SEF_DARK, the third tab-separated column
        // (index 2) becomes 4; for example "SEF_THUNDER_X\ta\tb\tc" becomes
        // "SEF_THUNDER_X\ta\t4\tc". Other rows pass through unchanged.
        using (var run = GameRun.EditedData("EFFSKILLLIST", lines => lines.Select(l => l.StartsWith("SEF_THUNDER") || l.StartsWith("SEF_DARK") ?
            string.Join("\t", l.Split('\t').Select((c, i) => i == 2 ? "4" : c)) : l)))
        {
            Open(run, "SoundDebugManager");
            string At(string name) => Engine.LastFrame.Objects.Find(o => o.StartsWith(name + " at "));
            Commands.Do("press HeroPlayer OnClickPlay");
            run.Frames(30);
            for (int i = 0; i < 4; i++) Commands.Do("press EffectPlayer OnClickNext");
            Commands.Do("press EffectPlayer OnClickPlay HeroPlayer");
            Assert.True(run.Until(() => At("bolt") != null, 30));
            // Substring(4) strips the four letters of bolt and leaves the position part, such as "
            // at (540, 960)". The later layers must match it, and the hero must not.
            string origin = At("bolt").Substring(4);
            Assert.DoesNotContain(origin, At(OriginHero.GetData(0).Prefab1 + "(Clone)"));
            // The hit layer must appear within 90 frames at the same position, then vanish within
            // another 90 before the next effect is chosen.
            Assert.True(run.Until(() => At("hit") != null, 90));
            Assert.Equal("hit" + origin, At("hit"));
            Assert.True(run.Until(() => At("hit") == null, 90));

            Commands.Do("press EffectPlayer OnClickNext");
            Commands.Do("press EffectPlayer OnClickNext");
            Commands.Do("press EffectPlayer OnClickPlay HeroPlayer");
            Assert.True(run.Until(() => At("shadow") != null && At("slash") != null, 30));
            Assert.Equal("slash" + origin, At("slash"));
            Assert.Equal("shadow" + origin, At("shadow"));
        }
    }
}
