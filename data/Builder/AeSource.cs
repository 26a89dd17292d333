// Animations (Garrimex.AePlayer, "Sx1.21 "): placeholders whose layers have the types and indices the code uses.
//   frames N                      last frame (default 10; 30 frames a second)
//   marker NAME START END         in marker order
//   layers N                      layer count (layers not listed below are empty picture layers)
//   layer I TYPE [key=value ...]  TYPE: atlas, button, text, number, ae, event, mask
//       rect=X,Y,W,H   the layer's box on a 1080x1920 screen, top left origin, when the animation is drawn at 0,0
//                      (written from its bottom-left corner up, as the game's Rect)
//                      (for text: X,Y is the centre and H the font size; W is not used)
//       tex=NAME       sub-texture of the atlas the code gives (atlas, button, mask; number: the digit 0)
//       align=left|center|right (text)   digits=N (number)   name=NAME   in=F out=F (frames shown)
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public static class AeSource
{
    class Layer
    {
        public string Name, Type = "atlas", Tex = "", Align = "center";
        public float X, Y, W, H;
        public int In, Out = -1, Digits;
    }

    public static byte[] Build(string path)
    {
        int frames = 10;
        var markers = new List<(string name, int start, int end)>();
        var layers = new List<Layer>();
        if (path != null)
        {
            foreach (var line in File.ReadAllLines(path))
            {
                var w = DataSet.Words(line);
                if (w.Count == 0) continue;
                switch (w[0])
                {
                    case "frames": frames = int.Parse(w[1]); break;
                    case "marker": markers.Add((w[1], int.Parse(w[2]), int.Parse(w[3]))); break;
                    case "layers": while (layers.Count < int.Parse(w[1])) layers.Add(new Layer()); break;
                    case "layer":
                        int i = int.Parse(w[1]);
                        while (layers.Count <= i) layers.Add(new Layer());
                        layers[i] = Parse(w);
                        break;
                    default: throw new InvalidDataException(path + ": " + line);
                }
            }
        }

        var b = new Garrimex.BinaryBuilder();
        DataSet.AddAscii(b, "Sx1.21 ");
        b.Add(frames);
        b.Add(markers.Count);
        foreach (var m in markers)
        {
            DataSet.AddAscii(b, m.name);
            b.Add(m.start);
            b.Add(m.end);
        }
        b.Add(layers.Count);
        for (int i = 0; i < layers.Count; i++)
        {
            var l = layers[i];
            DataSet.AddAscii(b, l.Name ?? "layer" + i);
            b.Add(l.In);
            b.Add(l.Out < 0 ? frames : l.Out);
            DataSet.AddAscii(b, l.Tex);
            b.Add(l.W);
            b.Add(l.H);
            b.Add((byte)0);
            b.Add((short)0);
            b.Add((short)0);
            b.Add(1);
            // 左上原点の画面座標を、中心原点・上向きの座標にする (四角形は左下の角から)
            float x = l.X - 540, y = 960 - l.Y - l.H;
            switch (l.Type)
            {
                case "text":
                    b.Add((byte)5);
                    b.Add((byte)(l.Align == "center" ? 0 : l.Align == "left" ? 1 : 2));
                    b.Add(0f);
                    b.Add(0);
                    b.Add((short)0);
                    b.Add(0xffffffffu);
                    b.Add(x); b.Add(960 - l.Y); b.Add(1f); b.Add(1f); b.Add(0f); b.Add(0f);
                    b.Add((short)0);
                    continue;
                case "number":
                    b.Add((byte)10);
                    b.Add((byte)0);
                    b.Add((byte)l.Digits);
                    break;
                default:
                    b.Add((byte)Type(l.Type, path));
                    break;
            }
            b.Add((short)0);
            b.Add(0xffffffffu);
            b.Add(l.W); b.Add(0f); b.Add(0f); b.Add(l.H); b.Add(x); b.Add(y);
        }
        return b.GetArray();
    }

    static Layer Parse(List<string> w)
    {
        var l = new Layer { Type = w[2] };
        for (int i = 3; i < w.Count; i++)
        {
            int eq = w[i].IndexOf('=');
            string k = w[i].Substring(0, eq), v = w[i].Substring(eq + 1);
            switch (k)
            {
                case "rect":
                    var r = v.Split(',');
                    l.X = F(r[0]); l.Y = F(r[1]); l.W = F(r[2]); l.H = F(r[3]);
                    break;
                case "tex": l.Tex = v; break;
                case "align": l.Align = v; break;
                case "digits": l.Digits = int.Parse(v); break;
                case "name": l.Name = v; break;
                case "in": l.In = int.Parse(v); break;
                case "out": l.Out = int.Parse(v); break;
                default: throw new InvalidDataException("layer key " + k);
            }
        }
        return l;
    }

    static int Type(string type, string path)
    {
        switch (type)
        {
            case "atlas": return 0;
            case "mask": return 2;
            case "ae": return 7;
            case "event": return 8;
            case "button": return 9;
            default: throw new InvalidDataException(path + ": layer type " + type);
        }
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
