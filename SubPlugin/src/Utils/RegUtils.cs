using System;
using Microsoft.Win32;

namespace SubPlugin.Utils
{
    /// <summary>
    /// Keeps the hardware id and the plug-in user's PIN in the current user's registry.
    /// </summary>
    public static class RegUtils
    {
        private const string KeyPath = @"Software\SubPlugin";
        private const string HwIdName = "HwId";
        private const string PinName = "PluginUserPin";

        public static string ReadHwId()
        {
            return Read(HwIdName);
        }

        /// <summary>
        /// Creates a new hardware id, stores it and returns it.
        /// </summary>
        public static string CreateAndWriteHwId()
        {
            return Write(HwIdName, Guid.NewGuid().ToString());
        }

        public static string ReadPinId()
        {
            return Read(PinName);
        }

        public static string CreateAndWritePin(string pin)
        {
            return Write(PinName, pin);
        }

        private static string Read(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                return key?.GetValue(name) as string;
            }
        }

        private static string Write(string name, string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(name, value);
            }

            return value;
        }
    }
}
