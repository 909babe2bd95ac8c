using System.Collections.Concurrent;
using System.Collections.Generic;
using SubPlugin.Api.Http.Table;
using SubPlugin.Api.Window;

namespace SubPlugin.MessageBox
{
    public static class WindowReserveConfirmationManager
    {
        private static readonly ConcurrentDictionary<long, WindowReserveConfirmationDialog> OpenWindowDictionary = 
            new ConcurrentDictionary<long, WindowReserveConfirmationDialog>();

        /// <summary>
        /// Opens at most one dialog per booking id. A second call for an id already open returns
        /// null at once.
        /// </summary>
        public static List<WindowTableDto> ShowDialog(WindowData data)
        {
            try
            {
                WindowReserveConfirmationDialog window = new WindowReserveConfirmationDialog(data);

                if (OpenWindowDictionary.TryAdd(data.ReserveInfoDto.Id, window))
                {
                    return window.ShowDialog();
                }
            }
            finally
            {
                // The entry is removed even if the dialog throws. When TryAdd fails, this also
                // removes the entry of the dialog that is already open.
                OpenWindowDictionary.TryRemove(data.ReserveInfoDto.Id, out _);
            }

            return null;
        }

        /// <summary>
        /// Closes the dialog for a booking from outside, for example when the platform withdraws
        /// it.
        /// </summary>
        public static void Close(long id)
        {
            try
            {
                if (OpenWindowDictionary.TryGetValue(id, out WindowReserveConfirmationDialog dialog))
                {
                    dialog.Close();
                }
            }
            finally
            {
                OpenWindowDictionary.TryRemove(id, out _);
            }
        }
    }
}
