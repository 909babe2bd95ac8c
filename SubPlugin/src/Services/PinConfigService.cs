using System;
using Resto.Front.Api;
using SubPlugin.Utils;

namespace SubPlugin.Services
{
    /// <summary>
    /// Sets the POS user the plug-in works as (PinConfig.PluginUserPin).
    /// </summary>
    public class PinConfigService
    {
        private const string Title = "Настройка пользователя";

        /// <summary>
        /// The PIN is taken only when the host gives credentials for it; then it becomes
        /// SubPlugin.Pin and is stored where FillPin reads it first.
        /// </summary>
        public void ShowPinRegisterPopup(IViewManager viewManager)
        {
            var pin = viewManager.ShowInputDialog("Введите PIN-код пользователя");
            if (string.IsNullOrWhiteSpace(pin))
            {
                viewManager.ShowOkPopup(Title, "PIN-код не введён, пользователь не изменён");
                return;
            }

            try
            {
                PluginContext.Operations.AuthenticateByPin(pin);
            }
            catch (Exception e)
            {
                LogUtils.LogWarn("PluginUserPin refused by the host: " + e.Message);
                viewManager.ShowOkPopup(Title, "PIN-код не принят, пользователь не изменён");
                return;
            }

            SubPlugin.Pin = pin;
            RegUtils.CreateAndWritePin(pin);
            LogUtils.LogInfo("PluginUserPin has been set to registry");
            viewManager.ShowOkPopup(Title, "Пользователь сохранён");
        }
    }
}
