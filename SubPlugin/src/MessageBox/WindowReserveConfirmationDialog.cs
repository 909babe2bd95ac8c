/*
 * Shows the booking confirmation on its own STA thread and blocks the caller until the window
 * closes, returning the confirmed tables or null. The window and its MessageBoxView content are
 * built on that thread, and Close may be called from another thread, which passes the call to the
 * view's dispatcher.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using SubPlugin.Api.Http.Table;
using SubPlugin.Api.Window;
using SubPlugin.Utils;

namespace SubPlugin.MessageBox
{
    public class WindowReserveConfirmationDialog
    {
        private Thread _thread;
        private readonly WindowData _data;
        /// <summary>
        /// Assigned on the dialog thread once the view is built; until then it is null, so an
        /// earlier Close does nothing.
        /// </summary>
        private MessageBoxView _messageBox;

        public WindowReserveConfirmationDialog(WindowData data)
        {
            _data = data;
        }

        public List<WindowTableDto> ShowDialog()
        {
            List<WindowTableDto> result = null;
            LogUtils.LogDebug($"Starting confirmation window for reserve ID: {_data.ReserveInfoDto.Id}");

            _thread = new Thread(() =>
            {
                if (Application.Current == null)
                {
                    // WPF needs an Application object, and explicit shutdown keeps it alive after
                    // the dialog closes.
                    new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
                }

                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    var window = new WindowDialogResAcrylic
                    {
                        WindowStyle = WindowStyle.None,
                        ResizeMode = ResizeMode.NoResize,
                    };
                    _messageBox = new MessageBoxView(_data, window);

                    window.Topmost = true;
                    window.ShowInTaskbar = false;
                    window.SourceInitialized += (snd, arg) => window.WindowState = WindowState.Maximized;
                    window.Content = _messageBox;
                    // ShowDialog runs a modal message loop on this thread; result stays null
                    // unless it returns true.
                    if (window.ShowDialog() == true)
                    {
                        result = window.ResultTables;
                    }
                });
            });
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            // Join waits for the thread to finish, so result is fully written before it is
            // returned.
            _thread.Join();
            return result;
        }

        public void Close()
        {
            LogUtils.LogDebug($"Canceling confirmation window for reserve ID: {_data.ReserveInfoDto.Id}");
            _messageBox?.Dispatcher.Invoke(() => _messageBox.Close());
        }
    }
}
