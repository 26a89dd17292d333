// The game's data built from readable sources with the game's own Garrimex.BinaryBuilder and SecretCode.
//   data/Resources/**      copied as they are (font, sound and particle placeholders)
//   data/atlas/pkg/*.txt   -> Resources/PkgAtlas/*.bytes      data/ae/pkg/*.txt -> Resources/PkgAe/*.bytes
//   data/text/UserText.tsv -> Resources/PkgBytes/UserText.bytes
//   data/atlas, data/prefabs, data/ae, data/tables, data/scripts -> the downloadable set in build/cdn/Android/
//   (list.unity3d, hash.unity3d, one <name>.unity3d per asset, Stream/)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Turns the readable sources under data/ into the game's binary files. Build writes the packaged
/// Resources files, then gathers every downloadable asset and hands the list to WriteAssetSet,
/// which writes one converted file per asset plus the list and hash files. Words is the shared line
/// splitter used by the atlas, animation and script sources.
/// </summary>
public static class DataSet
{
    /// <summary>
    /// Walks up from the executable's directory, one parent at a time, and returns the first "data"
    /// folder that has a "tables" subfolder. It throws once the file system root is passed without
    /// a match.
    /// </summary>
    public static string FindDataDir()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var p = Path.Combine(dir.FullName, "data");
            if (Directory.Exists(Path.Combine(p, "tables"))) return p;
        }
        throw new DirectoryNotFoundException("data/ not found above " + AppContext.BaseDirectory);
    }

    public static void Build(string data, string output)
    {
        var res = Path.Combine(output, "Resources");
        var cdn = Path.Combine(output, "cdn", "Android");
        // The whole output tree is deleted first, so files left from an earlier run with different
        // ids or names do not stay beside the new ones.
        if (Directory.Exists(output)) Directory.Delete(output, true);
        CopyTree(Path.Combine(data, "Resources"), res);

        for (int i = 0; i < Data.PkgAtlasList.Length; i++)
        {
            // The list entry keeps its folders for the output path, but only its file name picks
            // the source under atlas/pkg. With no source, Source returns null and AtlasSource
            // writes the standard sub-texture set.
            string name = Path.GetFileName(Data.PkgAtlasList[i]);
            Write(Path.Combine(res, Data.PkgAtlasList[i] + ".bytes"), AtlasSource.Build(Source(data, "atlas/pkg", name)));
        }
        for (int i = 0; i < Data.PkgAeList.Length; i++)
        {
            string name = Path.GetFileName(Data.PkgAeList[i]);
            Write(Path.Combine(res, Data.PkgAeList[i] + ".bytes"), AeSource.Build(Source(data, "ae/pkg", name)));
        }
        // Only the first PkgBytesList entry is written here, and it always comes from
        // text/UserText.tsv.
        Write(Path.Combine(res, Data.PkgBytesList[0] + ".bytes"), TableSource.BuildUserText(Path.Combine(data, "text", "UserText.tsv")));

        // 配信アセット: グループ番号 = Data.ASSET_*、グループ内の番号 = Id の値
        var items = new List<(string name, int grp, int no, byte[] plain)>();
        // Each id from Ids becomes one item: the group is the Data.ASSET_* constant and the number
        // is the enum value. For example, Id.Atlas.TITLE becomes "Atlas/TITLE.atlas" with its own
        // enum value as the number.
        foreach (Id.Atlas id in Ids<Id.Atlas>()) items.Add(("Atlas/" + id + ".atlas", Data.ASSET_ATLAS, (int)id, AtlasSource.Build(Source(data, "atlas", id.ToString()))));
        foreach (Id.Prefab id in Ids<Id.Prefab>()) items.Add(("Prefab/" + id + ".prefab", Data.ASSET_PREFAB, (int)id, PrefabSource(data, id.ToString())));
        foreach (Id.Ae id in Ids<Id.Ae>()) items.Add(("Ae/" + id + ".ae", Data.ASSET_AE, (int)id, AeSource.Build(Source(data, "ae", id.ToString()))));
        foreach (Id.Bytes id in Ids<Id.Bytes>())
        {
            string script = Path.Combine(data, "scripts", id + ".txt");
            // A script in data/scripts wins over a table of the same name. If neither exists,
            // TableSource writes an empty table with a count of 0.
            byte[] bytes = File.Exists(script) ? ScriptSource.Build(script) : TableSource.Build(Path.Combine(data, "tables", id + ".tsv"));
            items.Add(("Bytes/" + id + ".bytes", Data.ASSET_BYTES, (int)id, bytes));
        }
        WriteAssetSet(items, Path.Combine(data, "stream"), cdn);
    }

    /// <summary>
    /// Writes list.unity3d in this order: the group sizes, then for each item its name, group,
    /// number, offset, length and hash, then the stream files. hash.unity3d holds only the hash of
    /// the list.
    /// </summary>
    static void WriteAssetSet(List<(string name, int grp, int no, byte[] plain)> items, string stream, string cdn)
    {
        var grpsize = new int[4];
        // A group's size is its highest number plus one, so numbers 0, 2 and 5 give 6. A group
        // index outside 0 to 3 throws.
        foreach (var it in items) grpsize[it.grp] = Math.Max(grpsize[it.grp], it.no + 1);

        var list = new Garrimex.BinaryBuilder();
        list.Add(grpsize.Length);
        foreach (int n in grpsize) list.Add(n);
        list.Add(items.Count);
        // Each item's offset is the sum of the lengths of the items before it, in list order.
        int pos = 0;
        foreach (var it in items)
        {
            // Convert gets a copy, so the item's plain bytes stay as built whatever Convert does
            // to its argument. The copy's length and contents are what get listed and written.
            var bytes = (byte[])it.plain.Clone();
            long hash = SecretCode.Convert(bytes);
            AddAscii(list, it.name);
            list.Add((short)it.grp);
            list.Add(it.no);
            list.Add(pos);
            list.Add(bytes.Length);
            list.Add(hash);
            pos += bytes.Length;
            // The extension is dropped from the file name, so "Atlas/TITLE.atlas" is written as
            // cdn/Atlas/TITLE.unity3d.
            Write(Path.Combine(cdn, it.name.Remove(it.name.LastIndexOf('.')) + ".unity3d"), bytes);
        }
        var streams = Directory.Exists(stream) ? Directory.GetFiles(stream, "*", SearchOption.AllDirectories) : new string[0];
        // Ordinal sorting makes the list order the same on every file system. Stream files are
        // listed by relative path with forward slashes and are copied without conversion.
        Array.Sort(streams, StringComparer.Ordinal);
        list.Add(streams.Length);
        foreach (var f in streams)
        {
            string name = Path.GetRelativePath(stream, f).Replace('\\', '/');
            AddAscii(list, name);
            list.Add((int)new FileInfo(f).Length);
            Write(Path.Combine(cdn, "Stream", name), File.ReadAllBytes(f));
        }

        var plain = list.GetArray();
        // The list goes through the same Convert step as the items, and the bytes written are the
        // array after that call.
        long list_hash = SecretCode.Convert(plain);
        Write(Path.Combine(cdn, "list.unity3d"), plain);
        var h = new Garrimex.BinaryBuilder();
        h.Add(list_hash);
        Write(Path.Combine(cdn, "hash.unity3d"), h.GetArray());
    }

    /// <summary>
    /// With no prefab file, the prefab is a minimal text with one GameObject line and one
    /// MeshRenderer component. Prefabs are stored as UTF-8 text, not as a built binary.
    /// </summary>
    static byte[] PrefabSource(string data, string name)
    {
        string path = Path.Combine(data, "prefabs", name + ".txt");
        string text = File.Exists(path) ? File.ReadAllText(path) : "GameObject " + name + "\n  Component MeshRenderer\n";
        return Encoding.UTF8.GetBytes(text);
    }

    // 定義ファイルがなければ null (空のアトラス、レイヤーのないアニメになる)
    static string Source(string data, string dir, string name)
    {
        string path = Path.Combine(data, dir, name + ".txt");
        return File.Exists(path) ? path : null;
    }

    /// <summary>
    /// Skips negative values and names ending in "_SIZE", so only real assets are built.
    /// </summary>
    static IEnumerable<T> Ids<T>() where T : struct, Enum
    {
        foreach (T id in Enum.GetValues(typeof(T)))
        {
            string n = id.ToString();
            if (Convert.ToInt32(id) >= 0 && !n.EndsWith("_SIZE")) yield return id;
        }
    }

    /// <summary>
    /// Each char is cast to a byte, which keeps only its low 8 bits, and a 0 byte ends the string.
    /// </summary>
    public static void AddAscii(Garrimex.BinaryBuilder b, string s)
    {
        foreach (char c in s) b.Add((byte)c);
        b.Add((byte)0);
    }

    static void Write(string path, byte[] bytes)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }

    static void CopyTree(string src, string dst)
    {
        // A missing source folder copies nothing; existing files at the destination are
        // overwritten.
        if (!Directory.Exists(src)) return;
        foreach (var f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
        {
            var to = Path.Combine(dst, Path.GetRelativePath(src, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to, true);
        }
    }

    // 定義ファイルの 1 行を単語に分ける ("..." は 1 語、# 以降は注釈)
    public static List<string> Words(string line)
    {
        var words = new List<string>();
        var sb = new StringBuilder();
        bool quote = false, any = false;
        foreach (char c in line)
        {
            // A quote toggles quoting and marks the word as started, so "" gives an empty word and
            // ab"c d" gives the single word "abc d".
            if (c == '"') { quote = !quote; any = true; continue; }
            // For example, tex "a b" # note gives ["tex", "a b"], because the # ends the line only
            // when it is outside quotes.
            if (!quote && c == '#') break;
            if (!quote && char.IsWhiteSpace(c))
            {
                if (any) words.Add(sb.ToString());
                sb.Clear();
                any = false;
                continue;
            }
            sb.Append(c);
            any = true;
        }
        if (any) words.Add(sb.ToString());
        return words;
    }
}
