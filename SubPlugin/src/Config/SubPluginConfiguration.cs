using SubPlugin.Utils;

namespace SubPlugin.Config
{
    public class SubPluginConfiguration
    {
        /// <summary>
        /// Адрес GRPC-сервера, куда идут запросы
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Порт GRPC-сервера, куда подключается плагин
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Флаг включает/отключает tls-соединение с сервером
        /// </summary>
        public bool TlsEnabled { get; set; } = true;

        /// <summary>
        /// Уровень логирования
        /// </summary>
        public LogLevel LogLevel { get; set; } = LogLevel.Info;

        /// <summary>
        /// Уровень удалённого логирования
        /// </summary>
        public LogLevel RemoteLogLevel { get; set; } = LogLevel.Warn;

        /// <summary>
        /// Использовать нативное преобразование адреса сервера в ip
        /// Это обходит ошибку GRPC.Net: https://github.com/grpc/grpc-dotnet/issues/1831
        /// </summary>
        public bool NativeDnsResolution { get; set; }

        /// <summary>
        /// Выгружать данные при запуске
        /// </summary>
        public bool ExportDataOnStartup { get; set; }
    }
}
