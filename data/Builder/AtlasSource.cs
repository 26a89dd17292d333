// Atlases: the art is a blank placeholder; only the sub-texture names matter (the code and the
// animations ask for them by name or by index). One "tex NAME" line a sub-texture, in index order.
// An atlas without a source file has the standard set: num0..num9 (0-9), numdot (10), numminus (11),
// box (12), button (13), then tex14..tex79.
// Binary (Garrimex.Atlas): "Sx1.05", format 1 (ARGB32), 8 skipped bytes, w, h, the blank pixels,
// then for each sub-texture its name, size, quad and UV.
using System.Collections.Generic;
using System.IO;

public static class AtlasSource
{
    const int SIZE = 4;

    public static List<string> Names(string path)
    {
        var names = new List<string>();
        if (path == null)
        {
            for (int i = 0; i < 10; i++) names.Add("num" + i);
            names.AddRange(new[] { "numdot", "numminus", "box", "button" });
            for (int i = names.Count; i < 80; i++) names.Add("tex" + i);
            return names;
        }
        foreach (var line in File.ReadAllLines(path))
        {
            var w = DataSet.Words(line);
            if (w.Count >= 2 && w[0] == "tex") names.Add(w[1]);
        }
        return names;
    }

    public static byte[] Build(string path)
    {
        var names = Names(path);
        var b = new Garrimex.BinaryBuilder();
        DataSet.AddAscii(b, "Sx1.05");
        b.Add((byte)1);
        b.Add(0L);
        b.Add((short)SIZE);
        b.Add((short)SIZE);
        // 画素: リテラルのかたまりだけで書く
        b.Add(SIZE * SIZE * 4);
        b.Add((short)(SIZE * SIZE * 4));
        for (int i = 0; i < SIZE * SIZE * 4; i++) b.Add((byte)0);
        b.Add(names.Count);
        foreach (var n in names)
        {
            DataSet.AddAscii(b, n);
            b.Add(64f); b.Add(64f);
            b.Add(0f); b.Add(0f); b.Add(1f); b.Add(1f);
            b.Add(0f); b.Add(0f); b.Add(1f); b.Add(1f);
        }
        return b.GetArray();
    }
}
