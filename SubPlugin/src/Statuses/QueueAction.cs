namespace SubPlugin.Statuses
{
    /// <summary>
    /// Action kind names as strings. None of them is used by the code shown here.
    /// </summary>
    public static class QueueAction
    {
        public const string Booking = "BOOKING";
        public const string Cancel = "CANCEL";
        public const string Path = "PATCH";
        public const string OpenTable = "OPEN_TABLE";
        public const string Settings = "PATCH_SETTINGS";
    }
}
