// Part of the stand-in for the game's API server: the game's tables, read from the readable sources
// data/tables/<name>.tsv (the format of data/Builder/TableSource.cs: "Name:Type" header, # notes, \n in a cell).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public class TableRow
{
    readonly Dictionary<string, string> cells_;

    public TableRow(Dictionary<string, string> cells)
    {
        cells_ = cells;
    }

    public string S(string column) => cells_.TryGetValue(column, out var s) ? s : "";

    public int I(string column) => int.TryParse(S(column), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;

    public string Label => S("Label");
}

public class Table
{
    public readonly List<TableRow> Rows = new List<TableRow>();
    readonly Dictionary<string, TableRow> dic_ = new Dictionary<string, TableRow>();

    public TableRow this[string label] => label != null && dic_.TryGetValue(label, out var row) ? row : null;

    public int IndexOf(string label) => Rows.FindIndex(r => r.Label == label);

    public static Table Load(string path)
    {
        var table = new Table();
        string[] columns = null, types = null;
        foreach (var line in File.ReadAllLines(path))
        {
            if (line.Length == 0 || line[0] == '#') continue;
            var cells = line.Replace("\\n", "\n").Split('\t');
            if (columns == null)
            {
                columns = cells.Select(c => c.Contains(':') ? c.Substring(0, c.LastIndexOf(':')) : c).ToArray();
                types = cells.Select(c => c.Substring(c.LastIndexOf(':') + 1)).ToArray();
                continue;
            }
            var row = new Dictionary<string, string>();
            for (int i = 0; i < columns.Length && i < cells.Length; i++)
            {
                string cell = cells[i];
                // "*" 列はセルごとに "S:text" / "I:5"
                if (types[i] == "*") cell = cell.Substring(cell.IndexOf(':') + 1);
                row[columns[i]] = cell;
            }
            var r = new TableRow(row);
            table.Rows.Add(r);
            if (!table.dic_.ContainsKey(r.Label)) table.dic_.Add(r.Label, r);
        }
        return table;
    }
}

// The tables the server reads, by their Id.Bytes names.
public class Tables
{
    public Table Hero, Weapon, Item, Quest, Shop, Initial, Enemy, EnemyType, DropItem;

    public static Tables Load(string dir)
    {
        Table T(string name) => Table.Load(Path.Combine(dir, name + ".tsv"));
        return new Tables
        {
            Hero = T("DATHEROLIST"),
            Weapon = T("DATWEAPONLIST"),
            Item = T("DATITEMLIST"),
            Quest = T("DATQUESTLIST"),
            Shop = T("DATSHOPLIST"),
            Initial = T("DATINITIALDATALIST"),
            Enemy = T("CHRENEMYLIST"),
            EnemyType = T("CHRENEMYCLASSLIST"),
            DropItem = T("DATDROPITEMLIST"),
        };
    }

    public int InitialValue(string label) => Initial[label]?.I("InitValueInt") ?? 0;

    // data/tables, found like Settings.DefaultBuild: walk up from the program to a folder "data"
    public static string DefaultDir(string build_dir)
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var p = Path.Combine(dir.FullName, "data", "tables");
            if (Directory.Exists(p)) return p;
        }
        return Path.Combine(build_dir, "..", "tables");
    }
}
