/*
 * Code-behind for the borderless confirmation window; callers read ResultTables only after
 * ShowDialog returns true.
 */
using System.Collections.Generic;
using System.Windows;
using SubPlugin.Api.Http.Table;

namespace SubPlugin.MessageBox
{
    public partial class WindowDialogResAcrylic : Window
    {
        public WindowDialogResAcrylic()
        {
            InitializeComponent();
        }

        public bool Result { get; set; }
        public List<WindowTableDto> ResultTables { get; set; }
    }
}
