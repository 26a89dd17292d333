// Tables: one tab-separated file per Id.Bytes table. The first line names the columns with their types,
// "Label:S", "Rank:I", "Front:F" (S = UTF-16 string, I = int32, F = float32, * = each cell says "S:text" or "I:5").
// Then one record a line; \n in a cell is a line break; lines starting with # are notes.
// Binary: 8-byte header (not read), int32 count, the records.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public static class TableSource
{
    public static byte[] Build(string path)
    {
        var b = Header();
        if (!File.Exists(path))
        {
            b.Add(0);
            return b.GetArray();
        }
        var rows = Rows(path);
        var types = new List<string>();
        foreach (var h in rows[0]) types.Add(h.Substring(h.LastIndexOf(':') + 1));
        b.Add(rows.Count - 1);
        for (int r = 1; r < rows.Count; r++)
        {
            if (rows[r].Length != types.Count) throw new InvalidDataException(path + ": line " + (r + 1) + " has " + rows[r].Length + " cells, " + types.Count + " expected");
            for (int c = 0; c < types.Count; c++)
            {
                string type = types[c], cell = rows[r][c];
                if (type == "*")
                {
                    type = cell.Substring(0, cell.IndexOf(':'));
                    cell = cell.Substring(cell.IndexOf(':') + 1);
                }
                Add(b, type, cell, path);
            }
        }
        return b.GetArray();
    }

    // UserText: ラベルなし、行番号 = UserText の並び。列は text_ja, text_en
    public static byte[] BuildUserText(string path)
    {
        var rows = Rows(path);
        var b = Header();
        b.Add(rows.Count - 1);
        for (int r = 1; r < rows.Count; r++)
        {
            b.Add(rows[r][rows[r].Length - 2]);
            b.Add(rows[r][rows[r].Length - 1]);
        }
        return b.GetArray();
    }

    static Garrimex.BinaryBuilder Header()
    {
        var b = new Garrimex.BinaryBuilder();
        b.Add(0L);
        return b;
    }

    static void Add(Garrimex.BinaryBuilder b, string type, string cell, string path)
    {
        switch (type)
        {
            case "S": b.Add(cell); break;
            case "I": b.Add(int.Parse(cell, CultureInfo.InvariantCulture)); break;
            case "F": b.Add(float.Parse(cell, CultureInfo.InvariantCulture)); break;
            default: throw new InvalidDataException(path + ": unknown column type " + type);
        }
    }

    static List<string[]> Rows(string path)
    {
        var rows = new List<string[]>();
        foreach (var line in File.ReadAllLines(path))
        {
            if (line.Length == 0 || line[0] == '#') continue;
            rows.Add(line.Replace("\\n", "\n").Split('\t'));
        }
        return rows;
    }
}
