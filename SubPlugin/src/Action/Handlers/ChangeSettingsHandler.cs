/*
 * Applies a settings patch from the platform to the plug-in's logging. It reads the local and
 * remote levels from the action's Logging block and maps them onto the plug-in's own LogLevel. It
 * stores them in the static SubPlugin fields, then writes them to the persisted config only when
 * either differs from what the config already holds.
 */
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using SubPlugin.Action.Handlers.Interfaces;
using SubPlugin.Utils;

namespace SubPlugin.Action.Handlers
{
    public class ChangeSettingsHandler : IActionHandler
    {
        public void Handle(PlatformActionOutDtoV1 action)
        {
            LogUtils.LogInfo("Start ChangeSettingsHandler");
            // A missing PatchSettings or a missing Logging block ends the call here, leaving both
            // levels and the config untouched.
            var body = action?.PatchSettings?.Logging;
            if (body == null)
            {
                LogUtils.LogTrace("ChangeSettingsHandler null body or Logging");
                return;
            }

            LogUtils.LogInfo("Handle PatchSettings action");
            // The static levels are assigned before the config is compared, so they change even
            // when the config already matches.
            SubPlugin.SubPluginLogLevel = ConvertLogLevel(body.LocalLogLevel);
            LogUtils.LogTrace($"ChangeSettingsHandler loglevel for local set to {SubPlugin.SubPluginLogLevel}");

            SubPlugin.SubPluginRemoteLogLevel = ConvertLogLevel(body.RemoteLogLevel);
            LogUtils.LogTrace($"ChangeSettingsHandler loglevel for remote set to {SubPlugin.SubPluginRemoteLogLevel}");

            var config = ConfigUtils.GetCurrentConfig();
            // Set when either level differs, so the config file is written at most once per
            // action; e.g. local Info in the config against an incoming Debug triggers one write,
            // while identical levels trigger none.
            var needToUpdate = false;

            if (config.LogLevel != SubPlugin.SubPluginLogLevel)
            {
                LogUtils.LogInfo($"Change local LogLevel to {SubPlugin.SubPluginLogLevel}");

                config.LogLevel = SubPlugin.SubPluginLogLevel;
                needToUpdate = true;
            }

            if (config.RemoteLogLevel != SubPlugin.SubPluginRemoteLogLevel)
            {
                LogUtils.LogInfo($"Change remote LogLevel to {SubPlugin.SubPluginRemoteLogLevel}");

                config.RemoteLogLevel = SubPlugin.SubPluginRemoteLogLevel;
                needToUpdate = true;
            }

            if (!needToUpdate)
            {
                return;
            }

            LogUtils.LogTrace("Updating config file.");
            ConfigUtils.UpdateConfig(config);
        }

        /// <summary>
        /// Maps the platform's enum member by member; any value not listed in the cases falls back
        /// to Info instead of failing.
        /// </summary>
        private static LogLevel ConvertLogLevel(PluginLoggingSettingsOutDtoV1.Types.PluginLogLevel logLevel)
        {
            switch (logLevel)
            {
                case PluginLoggingSettingsOutDtoV1.Types.PluginLogLevel.Error:
                    return LogLevel.Error;
                case PluginLoggingSettingsOutDtoV1.Types.PluginLogLevel.Warn:
                    return LogLevel.Warn;
                case PluginLoggingSettingsOutDtoV1.Types.PluginLogLevel.Info:
                    return LogLevel.Info;
                case PluginLoggingSettingsOutDtoV1.Types.PluginLogLevel.Debug:
                    return LogLevel.Debug;
                case PluginLoggingSettingsOutDtoV1.Types.PluginLogLevel.Trace:
                    return LogLevel.Trace;
                case PluginLoggingSettingsOutDtoV1.Types.PluginLogLevel.All:
                    return LogLevel.All;
                default:
                    return LogLevel.Info;
            }
        }
    }
}
