/*
 * Both methods use the one path in SubPlugin.FullConfigFilePath, so a saved config is what the
 * next read returns; every exception is caught and logged, so a failed save gives the caller no
 * signal.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using SubPlugin.Config;

namespace SubPlugin.Utils
{
	public static class ConfigUtils
	{
		public static SubPluginConfiguration GetCurrentConfig()
		{
			try
			{
				string configFilePath = SubPlugin.FullConfigFilePath;
				LogUtils.LogTrace("GetCurrentConfig Try get config from " + configFilePath);

				if (!File.Exists(configFilePath))
				{
					LogUtils.LogError($"GetCurrentConfig Can't get current config");
					return null;
				}

				// Nothing checks the JSON's shape here, so missing properties keep their defaults.
				return JsonConvert.DeserializeObject<SubPluginConfiguration>(File.ReadAllText(configFilePath));
			}
			catch (Exception ex)
			{
				LogUtils.LogInternalError(ex);

				return null;
			}
		}

		public static void UpdateConfig(SubPluginConfiguration config)
		{
			try
			{
				string configFilePath = SubPlugin.FullConfigFilePath;
				LogUtils.LogTrace($"GetCurrentConfig Try write updated config to {configFilePath}");

				// FileMode.Create creates the file or empties it before writing, so the new JSON
				// replaces the old content instead of being appended.
				using (var f = new StreamWriter(File.Open(configFilePath, FileMode.Create)))
				{
					f.WriteLine(JsonConvert.SerializeObject(config));
				}
			}
			catch (Exception ex)
			{
				LogUtils.LogInternalError(ex);
			}
		}
	}
}
