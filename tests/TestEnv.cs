using System.Reflection;
using Garrimex;

// テストどうしが干渉しないように、静的な状態を最初に戻す
public static class TestEnv
{
    public static void ClearTasks()
    {
        var entry = typeof(Task).GetField("entry_", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        var next = typeof(Task).GetField("next_", BindingFlags.Instance | BindingFlags.NonPublic);
        var prev = typeof(Task).GetField("prev_", BindingFlags.Instance | BindingFlags.NonPublic);
        next.SetValue(entry, entry);
        prev.SetValue(entry, entry);
    }
}
