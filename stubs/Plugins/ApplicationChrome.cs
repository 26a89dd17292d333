// Stand-in for ApplicationChrome (Android status/navigation bar helper script): there are no system bars; the states are kept.
public static class ApplicationChrome
{
    public enum States
    {
        TranslucentOverContent,
        Hidden,
    }

    /// <summary>
    /// Only stored; no system bar changes.
    /// </summary>
    public static States statusBarState { get; set; }
    public static States navigationBarState { get; set; }
}
