/*
 * Empties the Task list by pointing its static entry_ node's next_ and prev_ at itself through
 * reflection. The detached nodes keep their own links.
 */
using System.Reflection;
using Garrimex;

public static class TestEnv
{
    // タスクの一覧を空にする
    public static void ClearTasks()
    {
        var entry = typeof(Task).GetField("entry_", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        var next = typeof(Task).GetField("next_", BindingFlags.Instance | BindingFlags.NonPublic);
        var prev = typeof(Task).GetField("prev_", BindingFlags.Instance | BindingFlags.NonPublic);
        next.SetValue(entry, entry);
        prev.SetValue(entry, entry);
    }
}
