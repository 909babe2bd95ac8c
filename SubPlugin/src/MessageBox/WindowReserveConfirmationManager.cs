/*
 * Keeps at most one confirmation dialog registered per reserve Id. ShowDialog registers the dialog
 * under ReserveInfoDto.Id and returns its result, and Close(id) lets other code shut a registered
 * dialog early; ConcurrentDictionary allows both to be called from different threads.
 */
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

        public static List<WindowTableDto> ShowDialog(WindowData data)
        {
            var added = false;
            try
            {
                WindowReserveConfirmationDialog window = new WindowReserveConfirmationDialog(data);

                // If a dialog for this Id is already registered, the new window is constructed but
                // never shown, and the call returns null.
                added = OpenWindowDictionary.TryAdd(data.ReserveInfoDto.Id, window);
                if (added)
                {
                    return window.ShowDialog();
                }
            }
            finally
            {
                // The entry is removed even if the dialog throws. When TryAdd fails, the entry of
                // the dialog that is already open stays.
                if (added)
                {
                    OpenWindowDictionary.TryRemove(data.ReserveInfoDto.Id, out _);
                }
            }

            return null;
        }

        public static void Close(long id)
        {
            try
            {
                // The entry is removed in finally even if Close throws or no dialog was found;
                // ShowDialog's own removal then finds nothing.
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
