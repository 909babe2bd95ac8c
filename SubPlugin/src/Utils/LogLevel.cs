namespace SubPlugin.Utils
{
    /// <summary>
    /// Ordered from least to most verbose. A threshold lets its own level and every less verbose
    /// one through.
    /// </summary>
    public enum LogLevel
    {
        Error,
        Warn,
        Info,
        Debug,
        Trace,
        All
    }
}
