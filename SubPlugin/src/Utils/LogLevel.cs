namespace SubPlugin.Utils
{
    /// <summary>
    /// Ordered from least to most verbose. Values are compared by equality only.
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
