/*
 * Routes plugin messages to two sinks, the host's plugin log and UdpLogger, each gated by its own
 * configured level: SubPluginLogLevel locally and SubPluginRemoteLogLevel remotely. A message
 * reaches a sink when that sink's level is at or above the message's level, so the two sinks can
 * receive different sets of messages. Debug, full and trace messages are written to the local log
 * through Info with a text prefix. The error methods skip the level checks, and every method does
 * nothing while IsTestMode is set.
 */
using System;
using Resto.Front.Api;

namespace SubPlugin.Utils
{
    public static class LogUtils
    {
        /// <summary>
        /// When true, every method here returns before touching PluginContext or UdpLogger.
        /// </summary>
        public static bool IsTestMode;

        public static void LogInfo(string message)
        {
            if (IsTestMode)
                return;

            if (SubPlugin.SubPluginLogLevel >= LogLevel.Info)
                PluginContext.Log.Info(message);

            if (SubPlugin.SubPluginRemoteLogLevel >= LogLevel.Info)
                UdpLogger.SendLog("INFO", message, null, "301");
        }

        public static void LogDebug(string message)
        {
            if (IsTestMode)
                return;

            if (SubPlugin.SubPluginLogLevel >= LogLevel.Debug)
                PluginContext.Log.Info("DEBUG - " + message);

            if (SubPlugin.SubPluginRemoteLogLevel >= LogLevel.Debug)
                UdpLogger.SendLog("DEBUG", message, null, "301");
        }

        //log complete data block
        public static void LogAll(string message)
        {
            if (IsTestMode)
                return;

            if (SubPlugin.SubPluginLogLevel >= LogLevel.All)
                PluginContext.Log.Info("FULL - " + message);

            if (SubPlugin.SubPluginRemoteLogLevel >= LogLevel.All)
                UdpLogger.SendLog("FULL", message, null, "301");
        }

        public static void LogTrace(string message)
        {
            if (IsTestMode)
                return;

            if (SubPlugin.SubPluginLogLevel >= LogLevel.Trace)
                PluginContext.Log.Info("TRACE - " + message);

            if (SubPlugin.SubPluginRemoteLogLevel >= LogLevel.Trace)
                UdpLogger.SendLog("TRACE", message, null, "301");
        }

        /// <summary>
        /// Writes at Info locally but sends ERROR remotely, regardless of either configured level.
        /// </summary>
        public static void LogInternalError(Exception exception)
        {
            if (IsTestMode)
                return;

            var message =
                $"Internal plugin error type = {exception.GetType()}, message = {exception.Message}, trace = {exception.StackTrace}";
            PluginContext.Log.Info(message);
            UdpLogger.SendLog("ERROR", message, null, "301");
        }

        public static void LogConfigurationError(Exception exception)
        {
            if (IsTestMode)
                return;
            var message =
                "Configuration error, please check plugin location path and verify that pin-code is valid and configuration files exists, " +
                $"type = {exception.GetType()}, message = {exception.Message}, trace = {exception.StackTrace}";
            PluginContext.Log.Info(message);
            // Unlike the other methods, this also passes the stack trace to UdpLogger as a
            // separate argument, besides including it in the message.
            UdpLogger.SendLog("ERROR", message, exception.StackTrace, "301");
        }

        public static void LogWarn(string message)
        {
            if (IsTestMode)
                return;

            if (SubPlugin.SubPluginLogLevel >= LogLevel.Warn)
                PluginContext.Log.Warn(message);

            if (SubPlugin.SubPluginRemoteLogLevel >= LogLevel.Warn)
                UdpLogger.SendLog("WARN", message, null, "301");
        }

        public static void LogError(string message)
        {
            if (IsTestMode)
                return;

            PluginContext.Log.Error(message);
            UdpLogger.SendLog("ERROR", message, null, "301");
        }

        /// <summary>
        /// True when either the local or the remote level would accept logLevel, using the same
        /// comparison as the gated Log methods.
        /// </summary>
        public static bool IsActive(LogLevel logLevel)
        {
            return SubPlugin.SubPluginLogLevel >= logLevel || SubPlugin.SubPluginRemoteLogLevel >= logLevel;
        }
    }
}
