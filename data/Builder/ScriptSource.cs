// Event scripts (Script.Player): one command a line, "Command arg arg ...", the names of ScriptCommand.
// "name:" on its own line marks a jump target; jump arguments name a target. Strings in "...".
// Binary: 8-byte header (not read), then for each command an int32 opcode and its arguments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Compiles a script text into a header followed by opcodes and arguments. The argument kinds for
/// each command come from args_, and jump arguments become byte offsets into the output.
/// </summary>
public static class ScriptSource
{
    // 各コマンドの引数の型 (I = int32, F = float32, S = 文字列, J = 飛び先)
    static readonly Dictionary<ScriptCommand, string> args_ = new Dictionary<ScriptCommand, string>
    {
        { ScriptCommand.Wait, "I" }, { ScriptCommand.Jump, "J" }, { ScriptCommand.JumpCheckRank, "IIJ" },
        { ScriptCommand.Tap, "" }, { ScriptCommand.TapWait, "F" }, { ScriptCommand.Effect, "I" },
        { ScriptCommand.CurtainStart, "" }, { ScriptCommand.CurtainLoop, "" }, { ScriptCommand.CurtainOpen, "" },
        { ScriptCommand.CurtainClose, "" }, { ScriptCommand.CurtainEnd, "" }, { ScriptCommand.FadeIn, "I" },
        { ScriptCommand.FadeOut, "I" }, { ScriptCommand.CharaLoad, "IS" }, { ScriptCommand.CharaDisp, "III" },
        { ScriptCommand.CharaMove, "IIII" }, { ScriptCommand.BgDisp, "I" }, { ScriptCommand.Clear, "" },
        { ScriptCommand.DialogParameter, "" }, { ScriptCommand.DialogPoint, "" }, { ScriptCommand.DialogBuy, "JJ" },
        { ScriptCommand.TalkWindow, "I" }, { ScriptCommand.Talk, "IS" }, { ScriptCommand.None, "" },
    };

    /// <summary>
    /// Runs two passes over the same lines. Pass 0 records where each label falls; a jump to a
    /// label not yet seen writes 0 there, which is only a placeholder. Every command writes the
    /// same number of bytes in both passes, so the offsets from pass 0 are still right in pass 1,
    /// which writes the real jump values. Only the builder from pass 1 is returned.
    /// </summary>
    public static byte[] Build(string path)
    {
        var lines = new List<List<string>>();
        foreach (var line in File.ReadAllLines(path))
        {
            var w = DataSet.Words(line);
            if (w.Count > 0) lines.Add(w);
        }
        // 1 回目で飛び先の位置を求め、2 回目で書く
        var labels = new Dictionary<string, int>();
        Garrimex.BinaryBuilder b = null;
        for (int pass = 0; pass < 2; pass++)
        {
            b = new Garrimex.BinaryBuilder();
            b.Add(0L);
            foreach (var w in lines)
            {
                if (w.Count == 1 && w[0].EndsWith(":"))
                {
                    // Label offsets count from the start of the file, header included. For
                    // example, "start:" before the first command records 8, and after "Wait 5"
                    // (opcode plus one int) the next label records 16.
                    labels[w[0].TrimEnd(':')] = b.GetArray().Length;
                    continue;
                }
                // An unknown command name makes Enum.Parse throw. A command missing from args_
                // throws KeyNotFoundException.
                var cmd = (ScriptCommand)Enum.Parse(typeof(ScriptCommand), w[0]);
                string sig = args_[cmd];
                if (w.Count - 1 != sig.Length) throw new InvalidDataException(path + ": " + string.Join(" ", w) + " takes " + sig.Length + " arguments");
                b.Add((int)cmd);
                for (int i = 0; i < sig.Length; i++)
                {
                    string a = w[i + 1];
                    switch (sig[i])
                    {
                        case 'I': b.Add(EnumOrInt(a)); break;
                        case 'F': b.Add(float.Parse(a, CultureInfo.InvariantCulture)); break;
                        case 'S': b.Add(a); break;
                        case 'J':
                            // A label missing in pass 0 may be a forward label and is allowed
                            // then; in pass 1 it is an error. A label name defined twice keeps the
                            // offset seen most recently during the current pass.
                            if (!labels.TryGetValue(a, out int pos) && pass == 1) throw new InvalidDataException(path + ": no label " + a);
                            b.Add(pos);
                            break;
                    }
                }
            }
        }
        return b.GetArray();
    }

    // 数か、スクリプト用の列挙の名前 (ScriptBg, ScriptWindowType, ScriptPos, ScriptEffect)
    static int EnumOrInt(string a)
    {
        // A plain integer is used as it is. Otherwise the four script enums are tried in order and
        // the first one that defines the name gives its value.
        if (int.TryParse(a, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v)) return v;
        foreach (var t in new[] { typeof(ScriptBg), typeof(ScriptWindowType), typeof(ScriptPos), typeof(ScriptEffect) })
        {
            if (Enum.IsDefined(t, a)) return Convert.ToInt32(Enum.Parse(t, a));
        }
        throw new InvalidDataException("not a number: " + a);
    }
}
