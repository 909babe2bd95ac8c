/*
 * Writes a one-off JSON snapshot to debugExport.json beside the plug-in assembly. The snapshot
 * holds the restaurant sections and the same reserve and item DTOs that the sync services build.
 * Any failure in reading, mapping or writing is logged and not rethrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Resto.Front.Api;
using SubPlugin.Utils;

namespace SubPlugin.Services
{
    /// <summary>
    /// Writes the data the plug-in syncs to a file in the plug-in folder, for debugging.
    /// </summary>
    public static class DebugExportService
    {
        private const string ExportFile = "debugExport.json";

        public static void RunExport()
        {
            try
            {
                var operations = PluginContext.Operations;
                // Orders are read once and used for both the sync DTO and the item DTO, so both
                // parts of the file describe the same set of orders.
                var orders = operations.GetOrders(false, false).ToList();
                var export = new
                {
                    Sections = operations.GetRestaurantSections(),
                    Sync = MapUtils.ToDto(operations.GetReserves(), orders),
                    Items = MapUtils.ToDto(orders)
                };

                var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + ExportFile;
                // WriteAllText replaces any earlier export at the same path.
                File.WriteAllText(path, JsonUtils.SerializeObject(export, Formatting.Indented));
                LogUtils.LogInfo("Debug export has been written to " + path);
            }
            catch (Exception e)
            {
                LogUtils.LogError($"Debug export failed t: {e.GetType()}, m: {e.Message}, s: {e.StackTrace}");
            }
        }
    }
}
