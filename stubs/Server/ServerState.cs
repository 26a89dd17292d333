// Stand-in for the game's API server: every user's state, kept in a JSON file between runs.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class User
{
    public string Hash { get; set; }
    public string SmileId { get; set; }
}

public class ServerState
{
    static readonly JsonSerializerOptions options_ = new JsonSerializerOptions { WriteIndented = true, IncludeFields = true };

    public Dictionary<string, User> Users { get; set; } = new Dictionary<string, User>();
    public int NextId { get; set; } = 1;

    string path_;

    public static ServerState Load(string path)
    {
        var state = path != null && File.Exists(path) ? JsonSerializer.Deserialize<ServerState>(File.ReadAllText(path), options_) : new ServerState();
        state.path_ = path;
        return state;
    }

    public void Save()
    {
        if (path_ == null) return;
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path_)));
        File.WriteAllText(path_, JsonSerializer.Serialize(this, options_));
    }
}
