using System.Reflection;
using UnityEngine;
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
        return Garrimex.BaseScene.MainScene;
    }

    static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    [Fact]
    public void TestWebSendsItsVersionCheck()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            var scene = Open(run, "TestWeb");
            var api = Field<Web.ApiCheckVersion>(scene, "api_");
            Assert.True(run.Until(() => api.Done, 100));
            Assert.Equal("1.0", api.Result.resver);
        }
    }

    [Fact]
    public void TestSpineKeysSwitchAttackWalkAndIdle()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            var spine = Field<SpineController>(Open(run, "TestSpine"), "spine_");
            Assert.True(spine.Ready && spine.Visible);
            Assert.Contains(Engine.LastFrame.Objects, o => o.StartsWith("SPINE_EXPLORER_BW"));
            foreach (var (key, motion) in new[] { (KeyCode.Keypad0, ID.MOTION.ATTACK_01), (KeyCode.Keypad1, ID.MOTION.WALK), (KeyCode.Keypad2, ID.MOTION.IDLE) })
            {
                UnityEngine.Input.QueueKey(key);
                run.Frames(1);
                Assert.Equal(motion, spine.MotionId);
            }
        }
    }

    // インスペクタで結ばれたボタンの処理: BGM の再生と停止、勇者を次へ送って読み込む
    [Fact]
    public void SoundDebugPlaysBgmAndStepsToTheNextHero()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            var scene = Open(run, "SoundDebugManager");
            var bgm = Field<SoundDebug.BgmDebug>(scene, "BgmPlayer");
            var player = typeof(Garrimex.Bgm).GetField("player_", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var source = Field<AudioSource>(player, "source_");
            bgm.OnClickPlay();
            Assert.True(source.isPlaying);
            Assert.Equal(SoundSystem.BgmClips[0], source.clip);
            Assert.Equal("STOP", Field<UnityEngine.UI.Text>(bgm, "PlayButton").text);
            bgm.OnClickPlay();
            Assert.False(source.isPlaying);

            var hero = Field<SoundDebug.HeroDebug>(scene, "HeroPlayer");
            Assert.Contains(Engine.LastFrame.Objects, o => o.StartsWith(OriginHero.GetData(0).Prefab1 + "(Clone)"));
            hero.OnClickNext();
            Assert.StartsWith("HERO [" + OriginHero.GetData(1).Name + "]", Field<UnityEngine.UI.Text>(hero, "Title").text);
            hero.OnClickPlay();
            run.Frames(30);
            Assert.Contains(Engine.LastFrame.Objects, o => o.StartsWith(OriginHero.GetData(1).Prefab1 + "(Clone)"));
        }
    }
}
