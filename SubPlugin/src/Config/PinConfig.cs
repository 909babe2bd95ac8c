namespace SubPlugin.Config
{
    public class PinConfig
    {
        /// <summary>
        /// Пользовательский вход в плагин
        /// </summary>
        public string PluginUserPin { get; set; }
    }
}
