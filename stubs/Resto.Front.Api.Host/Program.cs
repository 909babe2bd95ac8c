// Stand-in host example: builds the in-memory POS, has the loader start the plug-in and takes typed commands.
using System;
using System.IO;
using GuestMe.Plugin;
using Resto.Front.Api.InMemory;

namespace Resto.Front.Api.Host
{
    internal static class Program
    {
        /// <summary>
        /// Reads pos.json beside the program and loads SubPlugin.dll from beside it too, or from the path given as
        /// the only argument. Commands: menu, press N (as numbered by menu), quit.
        /// </summary>
        private static void Main(string[] args)
        {
            var directory = AppDomain.CurrentDomain.BaseDirectory;
            var pos = InMemoryPos.Load(Path.Combine(directory, "pos.json"));
            PluginContext.Initialize(pos, pos, new ConsoleLog());
            var loader = new PluginLoader();
            loader.Start(args.Length > 0 ? args[0] : Path.Combine(directory, "SubPlugin.dll"));

            var viewManager = new ConsoleViewManager();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                var words = line.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                var buttons = pos.PluginsMenuButtons;
                if (words.Length == 1 && words[0] == "menu")
                {
                    Console.WriteLine(buttons.Count == 0 ? "No plugins-menu buttons" : "Plugins menu:");
                    for (var i = 0; i < buttons.Count; i++)
                    {
                        Console.WriteLine($"{i + 1}. {buttons[i]}");
                    }
                }
                else if (words.Length == 2 && words[0] == "press" && int.TryParse(words[1], out var number) &&
                         number >= 1 && number <= buttons.Count)
                {
                    try
                    {
                        pos.PressPluginsMenuButton(number - 1, viewManager);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("The button failed: " + e);
                    }
                }
                else
                {
                    Console.WriteLine("Commands: menu, press N, quit");
                }
            }

            loader.Shutdown();
        }
    }

    /// <summary>Popups on the console: an input dialog reads the next line, where an empty line or the end is a cancel.</summary>
    internal sealed class ConsoleViewManager : IViewManager
    {
        public string ShowInputDialog(string title)
        {
            Console.WriteLine(title);
            var text = Console.ReadLine();
            return string.IsNullOrEmpty(text) ? null : text;
        }

        public void ShowOkPopup(string title, string message) => Console.WriteLine($"[{title}] {message}");
    }
}
