using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garrimex;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrameworkTests
{
    [Fact]
    public void BinaryReaderReadsWhatBinaryBuilderWrites()
    {
        var b = new BinaryBuilder();
        b.Add((byte)7);
        b.Add((short)-2);
        b.Add(-123456789);
        b.Add(0x1234567890ABCDEFL);
        b.Add(1.25f);
        b.Add("勇者 hero");
        foreach (char c in "Sx1.05") b.Add((byte)c);
        // A zero byte ends the ASCII string written byte by byte, and GetStringAscii stops there,
        // before the following int.
        b.Add((byte)0);
        b.Add(99);

        var r = new Garrimex.BinaryReader(b.GetArray());
        Assert.Equal(7, r.GetByte());
        Assert.Equal(-2, r.GetShort());
        Assert.Equal(-123456789, r.GetInt());
        Assert.Equal(0x1234567890ABCDEFL, r.GetLong());
        Assert.Equal(1.25f, r.GetFloat());
        Assert.Equal("勇者 hero", r.GetString());
        Assert.Equal("Sx1.05", r.GetStringAscii());
        int pos = r.Pos;
        Assert.Equal(99, r.GetInt());
        // Pos can be set back to reread the same int. After the last read Pos equals Size, so
        // nothing is left over.
        r.Pos = pos;
        Assert.Equal(99, r.GetInt());
        Assert.Equal(r.Size, r.Pos);
    }

    [Fact]
    public void TasksRunInPriorityOrderAndClearSelfStopsOnlyTheRunningTask()
    {
        TestEnv.ClearTasks();
        var order = new List<string>();
        Task once = null;
        var late = new Task(() => order.Add("ae"), Priority.SYSTEM_AE_DISP);
        var main = new Task(() => order.Add("main"), Priority.SYSTEM_SCENE_MAIN);
        // ClearSelf inside the running task removes only that task, so web runs on the first
        // Update and not the second.
        once = new Task(() => { order.Add("web"); Task.ClearSelf(); }, Priority.USER_WEB_UPDATE);
        var popup = new Task(() => order.Add("popup"), Priority.USER_PUPUP_UPDATE);

        Task.Update();
        Task.Update();
        late.Clear(); main.Clear(); popup.Clear();

        // Each Update runs tasks by priority (USER_WEB_UPDATE, SYSTEM_SCENE_MAIN,
        // USER_PUPUP_UPDATE, SYSTEM_AE_DISP), whatever the creation order. The first pass adds
        // web, main, popup, ae; the second adds main, popup, ae.
        Assert.Equal(new[] { "web", "main", "popup", "ae", "main", "popup", "ae" }, order);
    }

    [Fact]
    public void TouchHitsInsidePosition4AndTapsOnRelease()
    {
        Engine.Reset();
        Graphic.Init();
        var pos = new Position4(-100, 100, 200, -200);    // 仮想座標: x -100..100, y -100..100
        // 画面 (左下原点) の中央 540,960 は仮想座標の 0,0
        UnityEngine.Input.QueueTouch(540, 960, UnityEngine.TouchPhase.Began);
        UnityEngine.Input.QueueTouch(540, 960, UnityEngine.TouchPhase.Ended);
        UnityEngine.Input.QueueTouch(900, 960, UnityEngine.TouchPhase.Began);

        // Each Frame with Touch.Update takes one queued touch. The first brings the press at the
        // centre, which counts as push and edge but not yet as a tap.
        Engine.Frame();
        Touch.Update();
        Assert.True(Touch.CheckPush(ref pos));
        Assert.True(Touch.CheckEdge(ref pos));
        Assert.False(Touch.CheckTap(ref pos));

        Engine.Frame();
        Touch.Update();
        // The Ended touch on the second frame completes the tap inside the rectangle.
        Assert.True(Touch.CheckTap(ref pos));

        Engine.Frame();
        Touch.Update();
        // The third touch, at 900,960, lies outside the rectangle, yet Touch.Push still reports a
        // touch on the screen.
        Assert.False(Touch.CheckPush(ref pos));
        Assert.True(Touch.Push());
        Engine.Reset();
    }

    [Fact]
    public void AtlasLoadsItsSubTextures()
    {
        var atlas = Atlas.Create(AtlasSource.Build(Spec("tex frame\ntex frameOn\ntex icon\n")));

        Assert.Equal(3, atlas.Length);
        Assert.Equal(1, atlas.GetTextureNo("frameOn"));
        Assert.True(atlas.CheckTextureName("icon"));
        Assert.False(atlas.CheckTextureName("missing"));
        Assert.Same(atlas[2], atlas["icon"]);
        Assert.Equal(1f, atlas["icon"].X1);

        // 読み込み済みのアトラスに別のデータを読み直す
        atlas.SetData(AtlasSource.Build(Spec("tex icon\ntex frame\n")));
        // SetData replaces the whole list: the count, the numbering (icon moves to 0) and the
        // names all follow the new spec.
        Assert.Equal(2, atlas.Length);
        Assert.Equal(0, atlas.GetTextureNo("icon"));
        Assert.False(atlas.CheckTextureName("frameOn"));
    }

    [Fact]
    public void RightAlignedNumberKeepsItsDigitOrder()
    {
        Engine.Reset();
        Graphic.Init();
        var atlas = Atlas.Create(AtlasSource.Build(null));     // num0..num9 が 0..9
        atlas[1].Tex = new UnityEngine.Texture2D(4, 4, UnityEngine.TextureFormat.ARGB32, false) { name = "1" };
        atlas[2].Tex = new UnityEngine.Texture2D(4, 4, UnityEngine.TextureFormat.ARGB32, false) { name = "2" };
        var number = new AeLayerNumber(atlas, 0, true) { Number = 12 };
        var dat = new AePlayer.FrameData { Color = (ColorEx)0xffffffffu, XX = 40, YY = 40 };

        number.Disp(AePlayer.Create(), ref dat);
        Engine.Frame();

        // Sorting the quads left to right must give 1 then 2, so right alignment keeps 12 in
        // reading order.
        Assert.Equal(new[] { "1", "2" }, Engine.LastFrame.Quads.OrderBy(q => q.X0).Select(q => q.Texture));
        Engine.Reset();
    }

    [Fact]
    public void Particle3dStaysFadedOutToTheEndOfItsLife()
    {
        Engine.Reset();
        Graphic.Init();
        // 寿命 8 フレーム、フェード 4 フレーム: 後半 4 フレームで消えていく
        var layer = new AeLayerParticle3d(16, Atlas.Create(AtlasSource.Build(null)), 12, 1, 1, new UnityEngine.Vector3(), 0.25f);
        var dat = new AePlayer.FrameData { Color = (ColorEx)0xffffffffu, XY = 0.125f };
        var ae = AePlayer.Create();
        typeof(Sys).GetProperty("UnscaledDeltaFrame").SetValue(null, 1);
        var alpha = new List<float>();
        for (int f = 0; f < 12; f++)
        {
            dat.XX = f < 2 ? 1 : 0;     // 2 フレーム目に 1 つだけ出す
            Graphic.Update();
            layer.Disp(ae, ref dat);
            Engine.Frame();
            alpha.AddRange(Engine.LastFrame.Quads.Select(q => q.Color.a));
        }
        typeof(Sys).GetProperty("UnscaledDeltaFrame").SetValue(null, 0);

        // One alpha per drawn quad per frame, nine in all. They rise in steps of 0.25 to 0.75,
        // fall back to 0 over the fade, and stay 0 to the end of the particle's life.
        Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f, 0.5f, 0.25f, 0f, 0f, 0f }, alpha);
        Engine.Reset();
    }

    [Fact]
    public void VectorExChangesTheCallersVector()
    {
        var v = new UnityEngine.Vector3(9, 9, 9);
        var p = new UnityEngine.Vector3(1, 2, 3);
        v.Spline(p, p, p, p, 0.5f);
        Assert.Equal(2f, v.y, 4);

        var m = UnityEngine.Matrix4x4.identity;
        m[3, 0] = 5;                                            // x へ 5 移動
        var w = new UnityEngine.Vector4(1, 2, 3, 1);
        // Apply multiplies the row vector by the matrix, so x = 1·1 + 2·0 + 3·0 + 1·m[3,0] = 6.
        // The Vector3 form also gives 6, treating w as 1.
        w.Apply(ref m);
        Assert.Equal(6f, w.x);
        v = new UnityEngine.Vector3(1, 2, 3);
        v.Apply(ref m);
        Assert.Equal(6f, v.x);

        m = UnityEngine.Matrix4x4.identity;
        m[0, 0] = m[1, 1] = 0; m[0, 1] = 1; m[1, 0] = -1;       // z 軸で 90 度
        v = new UnityEngine.Vector3(1, 0, 0);
        // For (1,0,0) the row-vector product gives y = 1·m[0,1] = 1.
        v.Apply0(ref m);
        Assert.Equal(1f, v.y);
    }

    [Fact]
    public void StringMakerPadsHexAndFormatsInfinity()
    {
        var s = new StringMaker();
        s.Format("%04x %02x %4x", 0x1a, 0x1b, 0x1c);
        // Zero padding fills the digits after the 0x prefix (%04x of 0x1a gives 0x001a). Space
        // padding goes in front of the prefix (%4x of 0x1c gives two spaces, then 0x1c).
        Assert.Equal("0x001a 0x1b   0x1c", (string)s);
        // 無限大で止まらなくならない
        var format = new System.Threading.Thread(() => s.Format("%f", float.PositiveInfinity)) { IsBackground = true };
        format.Start();
        Assert.True(format.Join(10000));
        Assert.Equal(" INF      ", (string)s);
    }

    [Fact]
    public void AePlayerPlaysAMarkerToItsEndAndGoesOnToTheNext()
    {
        Engine.Reset();
        Graphic.Init();
        var atlas = Atlas.Create(AtlasSource.Build(null));
        var ae = AePlayer.Create(AeSource.Build(Spec(
            "frames 20\nmarker IN 0 4\nmarker LOOP 4 10\nlayers 3\n" +
            "layer 1 button tex=button rect=440,910,200,100\nlayer 2 text rect=540,960,0,40\n")), atlas);
        typeof(Sys).GetProperty("DeltaFrame").SetValue(null, 1);

        Assert.Equal(3, ae.Length);
        Assert.Equal(1, ae.GetMarkerNo("LOOP"));
        ae.Play("IN", "LOOP");
        ae[2].String = "Start";
        int frames = 0;
        // The frame cap stops a run-away loop. Four Disp calls reach frame 4, the end of IN.
        while (ae.Frame < 4 && frames < 10) { ae.Disp(); frames++; }
        Assert.Equal(4, frames);
        Assert.Equal(4, ae.Frame);
        // 画面の 440,910 - 640,1010 のボタンは仮想座標の -100..100, -50..50
        Assert.True(ae[1].CheckHit(0, 0));
        Assert.False(ae[1].CheckHit(0, 60));
        while (!ae.EndFrame && frames < 30) { ae.Disp(); frames++; }
        // Six more calls cover LOOP from 4 to 10 before EndFrame, ten in total, and the text set
        // on layer 2 stays.
        Assert.Equal(10, frames);
        Assert.Equal("Start", ae[2].String);
        typeof(Sys).GetProperty("DeltaFrame").SetValue(null, 0);
    }

    static string Spec(string text)
    {
        string path = Path.GetTempFileName();
        System.IO.File.WriteAllText(path, text);
        return path;
    }
}
