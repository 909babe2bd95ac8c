using System;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using Google.Protobuf.WellKnownTypes;
using Resto.Front.Api;
using SubPlugin.Utils;
using static Com.Zenretec.Platform.Protobuf.Service.PluginManagementService;

namespace SubPlugin.Services
{
    /// <summary>
    /// Registration of this POS on the platform: the startup check and the "connect" popup.
    /// </summary>
    public class PinRegister
    {
        private const string Title = "Подключение";

        /// <summary>
        /// Asks the platform whether this POS is registered.
        /// </summary>
        public static bool CheckRegister(PluginInfoInDtoV1 pluginInfo)
        {
            var client = GrpcUtil.GetGrpcClient(c => new PluginManagementServiceClient(c));
            var registered = client.CheckRegistrationV1(pluginInfo, MetaDataUtil.GetHwIdMetadata(SubPlugin.HwId)).Value;
            LogUtils.LogDebug($"Registration check answered {registered}");
            return registered;
        }

        /// <summary>
        /// Asks for the registration PIN and registers this POS with it; an empty entry or a cancel
        /// changes nothing.
        /// </summary>
        public void ShowPinRegisterPopup(IViewManager viewManager)
        {
            var pin = viewManager.ShowInputDialog("Введите PIN-код подключения");
            if (string.IsNullOrWhiteSpace(pin))
            {
                return;
            }

            try
            {
                var client = GrpcUtil.GetGrpcClient(c => new PluginManagementServiceClient(c));
                SubPlugin.IsRegistered = client.RegisterByPinV1(new StringValue { Value = pin.Trim() },
                    MetaDataUtil.GetHwIdMetadata(SubPlugin.HwId)).Value;
                LogUtils.LogInfo($"Registration by PIN answered {SubPlugin.IsRegistered}");
                viewManager.ShowOkPopup(Title, SubPlugin.IsRegistered ? "Касса подключена" : "PIN-код не принят");
            }
            catch (Exception e)
            {
                LogUtils.LogError($"Registration by PIN failed t: {e.GetType()}, m: {e.Message}");
                viewManager.ShowOkPopup(Title, "Ошибка подключения: " + e.Message);
            }
        }
    }
}
