/*
 * Wraps a code, a text and a severity in a plugin event message, logs it as JSON at debug level
 * and sends it through EventSenderService. The three public helpers differ only in the level they
 * pass.
 */
using System;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using Newtonsoft.Json;
using SubPlugin.Services;

namespace SubPlugin.Utils
{
    public static class MessageUtils
    {
        public static void InfoMessage(string code, string text)
        {
            SendMessage(code, text, MessageInDtoV1.Types.MessageLevel.Info);
        }
        
        public static void WarnMessage(string code, string text)
        {
            SendMessage(code, text, MessageInDtoV1.Types.MessageLevel.Warn);
        }
        
        public static void ErrorMessage(string code, string text)
        {
            SendMessage(code, text, MessageInDtoV1.Types.MessageLevel.Error);
        }

        private static void SendMessage(string code, string text, MessageInDtoV1.Types.MessageLevel level)
        {
            // Exceptions from building, serializing or sending the message are caught and logged
            // with their type, message and stack trace rather than passed to the caller.
            try
            {
                var msg = new PluginEventInDtoV1
                {
                    Message = new MessageInDtoV1
                    {
                        Code = code,
                        Text = text,
                        Level = level
                    }
                };
            
                LogUtils.LogDebug("MessageUtils.SendMessage. Value: " + JsonConvert.SerializeObject(msg));
                EventSenderService.Send(msg);
            }
            catch (Exception e)
            {
                LogUtils.LogError(
                    $"Send message error t: {e.GetType()}, m: {e.Message}, e: {e.StackTrace}");
            }
        }
    }
}
