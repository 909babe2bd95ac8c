/*
 * Input for the confirmation dialog: booking details, the platform request, tables for single and
 * multiple choice, and preselected tables; the lists start empty rather than null.
 */
using System.Collections.Generic;
using SubPlugin.Api.Http.Table;
using Com.Zenretec.Platform.Protobuf.Dto.Output;

namespace SubPlugin.Api.Window
{
    public class WindowData
    {
        public WindowReserveInfoDto ReserveInfoDto { get; set; }

        public PlatformActionOutDtoV1 RequestDto { get; set; }

        public List<WindowTableDto> SelectedTables { get; set; } = new List<WindowTableDto>();

        public List<WindowTableDto> Tables { get; set; } = new List<WindowTableDto>();

        public List<WindowTableDto> TablesMany { get; set; } = new List<WindowTableDto>();
    }
}
