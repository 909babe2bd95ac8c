namespace SubPlugin.Statuses
{
    /// <summary>
    /// Action kind names as strings. None of them is used in the plug-in.
    /// </summary>
    public static class QueueAction
    {
        public const string Booking = "BOOKING";
        public const string Cancel = "CANCEL";
        public const string Patch = "PATCH";
        public const string OpenTable = "OPEN_TABLE";
        public const string Settings = "PATCH_SETTINGS";
    }
}
