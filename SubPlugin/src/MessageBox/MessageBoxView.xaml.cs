/*
 * Code-behind of the reserve confirmation view: it fills the booking fields, draws the tables as
 * checkable buttons nine per page, and hands the chosen tables to the parent window. In single
 * mode the buttons come from Tables and act like a radio group; in many mode they come from
 * TablesMany, and the first pick limits the list to that table's hall. DrawTables rebuilds the
 * buttons from _page, _selectMany, _hallFilter and _selectedTables, and the check handlers, paging
 * buttons and mode toggles change those fields and redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SubPlugin.Api.Http.Table;
using SubPlugin.Api.Window;

namespace SubPlugin.MessageBox
{
    public partial class MessageBoxView : UserControl
    {
        private readonly WindowDialogResAcrylic _parent;
        private int _page = 1;
        private int _pages;

        private const int PageSize = 9;
        private readonly List<WindowTableDto> _tables;
        private readonly List<WindowTableDto> _tablesMany;
        /// <summary>
        /// Current selection; DrawTables checks every button whose Id is in it.
        /// </summary>
        private List<WindowTableDto> _selectedTables;
        private readonly List<WindowTableDto> _defaultSelectedWindowTables;
        /// <summary>
        /// Hall name without the trailing colon; when set in many mode, DrawTables shows only that
        /// hall's tables.
        /// </summary>
        private string _hallFilter;
        private bool _selectMany;

        public MessageBoxView(WindowData input, WindowDialogResAcrylic parent)
        {
            _tables = input.Tables;
            _tablesMany = input.TablesMany;
            _selectedTables = input.SelectedTables;
            // Both fields start as the same list; handlers add to _selectedTables only after
            // replacing it with a new list, so this one keeps the preset choice.
            _defaultSelectedWindowTables = input.SelectedTables;
            
            InitializeComponent();
            
            GuestCount.Text = input.ReserveInfoDto.Persons.ToString();
            UserName.Text = input.ReserveInfoDto.LastName + " " + input.ReserveInfoDto.FirstName;
            UserPhone.Text = input.ReserveInfoDto.Phone;
            RequestDuration.Text = input.ReserveInfoDto.Duration.ToString();
            RequestDate.Text = input.ReserveInfoDto.Date.ToString("d MMM yyyyг. HH:mm");
            RequestTime.Text = input.ReserveInfoDto.Date.ToString("HH:mm");
            Comment.Text = input.ReserveInfoDto.Comment;
            DrawTables();
            _parent = parent;
        }

        private void ButtonYes_OnClick(object sender, RoutedEventArgs e)
        {
            _parent.ResultTables = _selectedTables;
            Close();
        }

        private void ButtonNo_OnClick(object sender, RoutedEventArgs e)
        {
            // Null marks a cancelled choice.
            _parent.ResultTables = null;
            Close();
        }

        private void Item_OnChecked(object sender, RoutedEventArgs e)
        {
            ButtonTable radio = sender as ButtonTable;
            if (radio == null)
            {
                return;
            }
            if(_selectMany)
            {
                // The lookup uses TablesMany here and Tables in single mode, matching the list the
                // buttons were drawn from.
                WindowTableDto table = _tablesMany.Find(t => t.Id == radio.Id);
                if (_selectedTables.Contains(table))//потому-что можно выбрать столик , он добавится в выбранные, нажать переключиться на несколько и перерисует. 
                {
                    return;
                }

                // First pick in many mode: the clicked table's hall becomes the filter and the
                // list is redrawn, so only tables of that hall can be added next.
                if (_selectedTables.Any())
                {
                    _selectedTables.Add(table);
                }
                else
                {
                    _selectedTables = new List<WindowTableDto> { table };
                    // DrawTables stores each hall as Hall plus ':' on its button, so trimming
                    // restores it for comparison; for example 'Main:' becomes 'Main'.
                    _hallFilter = ButtonTable.GetHallName(radio).TrimEnd(':');
                    foreach (var item in TablesContainer.Children)
                    {
                        ButtonTable mark = item as ButtonTable;
                        if (mark != null)
                        {
                            mark.IsEnabled = true;
                        }
                    }
                    DrawTables();
                }
            }
            else
            {
                // The picked button is disabled so a click can't uncheck it, and every other
                // button is unchecked and re-enabled.
                _hallFilter = null;
                radio.IsEnabled = false;
                foreach (var item in TablesContainer.Children)
                {
                    ButtonTable mark = item as ButtonTable;
                    if (mark != null && mark.Id!=radio.Id)
                    {
                        mark.IsChecked = false;
                        mark.IsEnabled = true;
                    }
                }

                WindowTableDto table = _tables.Find(t => t.Id == radio.Id);

                if (table != null)
                {
                    _selectedTables = new List<WindowTableDto> { table };
                }
            }
            SetConfirmEnabled();
        }

        private void Item_OnUnChecked(object sender, RoutedEventArgs e)
        {
            if (!(sender is ButtonTable))
            {
                return;
            }
            ButtonTable radio = (ButtonTable) sender;
            // Single mode ignores unchecks, which come from the handler above clearing the other
            // buttons.
            if (!_selectMany)
            {
                return;
            }
            //Если ни одного не выбран то всё обратно
            WindowTableDto table = _tablesMany.Find(t => t.Id == radio.Id);
            // While any table remains, the hall filter and current page stay and the confirm
            // button stays enabled.
            _selectedTables = _selectedTables.Where(t => t.Id != table.Id).ToList();

            if (_selectedTables.Any())
            {
                return;
            }
            _hallFilter = null;
            DrawTables();
            SetConfirmEnabled();

        }

        private void SetConfirmEnabled()
        {
            BtnYes.IsEnabled = _selectedTables.Any();
        }

        public void Close()
        {
            // DialogResult is true on both confirm and cancel; ResultTables tells them apart.
            _parent.DialogResult = true;
            _parent.Close();
        }

        #region PageUpAndDown

        private void ButtonUp_Click(object sender, RoutedEventArgs e)
        {
            if (_page > 1)
            {
                _page -= 1;
                DrawTables();
            }
        }

        private void ButtonDown_Click(object sender, RoutedEventArgs e)
        {
            if (_page < _pages)
            {
                _page += 1;
                DrawTables();
            }
        }

        private void SetEnabled()
        {
            if (_page > 1)
            {
                BtnUp.IsEnabled = true;
                BtnUp.Style = this.FindResource("UpButton") as Style;

            }
            else
            {
                BtnUp.IsEnabled = false;
                BtnUp.Style = this.FindResource("UpButtonDis") as Style;
            }
            if (_page < _pages)
            {
                BtnDown.IsEnabled = true;
                BtnDown.Style = this.FindResource("DownButton") as Style;
            }
            else
            {
                BtnDown.IsEnabled = false;
                BtnDown.Style = this.FindResource("DownButtonDis") as Style;
            }
        }

        #endregion

        /// <summary>
        /// Picks the source list for the mode, recomputes the page count, clamps _page, then
        /// replaces the container's buttons with the current page.
        /// </summary>
        private void DrawTables()
        {
            List<WindowTableDto> tablesCache;

            if (_selectMany)
            {
                tablesCache = _hallFilter == null ? _tablesMany : _tablesMany.Where(x => x.Hall == _hallFilter).ToList();
            }
            else
            {
                tablesCache = _tables;
            }

            TableCount.Text = tablesCache.Count.ToString();
            // For example 20 tables give Ceiling(20 / 9.0) = 3 pages; page 3 skips 18 and shows
            // the last 2.
            _pages = (int)Math.Ceiling(tablesCache.Count / (double)PageSize);
            // Needed when the hall filter shrinks the list: with _page 3 and a filter leaving 5
            // tables, _pages is 1 and _page drops to 1.
            if (_page > _pages)
            {
                _page = _pages;
            }

            IEnumerable<WindowTableDto> pageTables = tablesCache.Skip((_page - 1) * PageSize).Take(PageSize);
            List<CheckBox> items = new List<CheckBox>();
            foreach (WindowTableDto mark in pageTables)
            {
                ButtonTable item = new ButtonTable
                {
                    Id = mark.Id,
                    Style = this.FindResource("RadioMark") as Style,
                    Content = mark.Number
                };
                item.SetCurrentValue(ButtonTable.HallNameProperty, mark.Hall + ":");
                // Handlers are attached before IsChecked is set, so checking a preset table raises
                // Item_OnChecked; the Contains test there in many mode and the one-item rebuild in
                // single mode keep that from duplicating the selection.
                item.Checked += Item_OnChecked;
                item.Unchecked += Item_OnUnChecked;

                if (_selectedTables.Select(x => x.Id).Contains(mark.Id))
                {
                    item.IsChecked = true;
                }

                items.Add(item);
            }

            // The container is cleared only after the new buttons are built, so Checked handlers
            // fired while building still see the old buttons.
            TablesContainer.Children.Clear();

            foreach (CheckBox item in items)
            {
                TablesContainer.Children.Add(item);
            }
    
            SetEnabled();
        }

        /// <summary>
        /// Shared by both mode switches, so each starts on page 1 without a hall filter.
        /// </summary>
        private void Reset()
        {
            _hallFilter = null;
            _page = 1;
            DrawTables();
            SetConfirmEnabled();
        }

        private void SelectMany_Checked(object sender, RoutedEventArgs e)
        {
            _selectMany = true;
            // Many mode starts with an empty choice, so confirm stays disabled until a table is
            // picked.
            _selectedTables = new List<WindowTableDto>();
            Reset();
        }

        private void SelectMany_Unchecked(object sender, RoutedEventArgs e)
        {
            _selectMany = false;
            // Back in single mode the preset selection from the input returns.
            _selectedTables = _defaultSelectedWindowTables;
            Reset();
        }
    }
}
