// Stand-in for the loader program: the plug-in interface it calls and the loading itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Resto.Front.Api;

namespace GuestMe.Plugin
{
    /// <summary>What the loader calls on a plug-in; it also calls Dispose when the plug-in is IDisposable.</summary>
    public interface ISubPlugin
    {
        void Run();
        List<string> GetDllNamesToLoad();
    }

    /// <summary>Loads one plug-in, runs it on a background thread and disposes it on shutdown.</summary>
    public sealed class PluginLoader
    {
        private ISubPlugin _plugin;

        /// <summary>
        /// Creates the class implementing ISubPlugin in the given file with its parameterless constructor, loads
        /// the libraries it names from beside it and starts Run. A missing file is logged.
        /// </summary>
        public void Start(string pluginPath)
        {
            if (!File.Exists(pluginPath))
            {
                PluginContext.Log.Error("Plug-in not found: " + pluginPath);
                return;
            }

            var assembly = Assembly.LoadFrom(pluginPath);
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types whose base classes this runtime lacks are left out.
                types = e.Types;
            }

            var type = types.First(t => t != null && !t.IsAbstract && typeof(ISubPlugin).IsAssignableFrom(t));
            _plugin = (ISubPlugin) Activator.CreateInstance(type);

            var directory = Path.GetDirectoryName(Path.GetFullPath(pluginPath));
            foreach (var name in _plugin.GetDllNamesToLoad())
            {
                var path = Path.Combine(directory, name);
                if (File.Exists(path))
                {
                    Assembly.LoadFrom(path);
                }
                else
                {
                    PluginContext.Log.Warn("Library not found: " + path);
                }
            }

            new Thread(Run) {IsBackground = true}.Start();
        }

        /// <summary>Disposes the plug-in; a failure is logged.</summary>
        public void Shutdown()
        {
            try
            {
                (_plugin as IDisposable)?.Dispose();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error("Plug-in shutdown failed: " + e);
            }
        }

        private void Run()
        {
            try
            {
                _plugin.Run();
            }
            catch (Exception e) when (!(e is ThreadAbortException))
            {
                PluginContext.Log.Error("Plug-in run failed: " + e);
            }
        }
    }
}
