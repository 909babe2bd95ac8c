/*
 * Booking details that MessageBoxView shows as text; Id also keys the open dialog in
 * WindowReserveConfirmationManager.
 */
using System;
using Com.Zenretec.Platform.Protobuf.Dto.Output;

namespace SubPlugin.Api.Window
{
    public class WindowReserveInfoDto
    {
        public long Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Phone { get; set; }

        public int Persons { get; set; }

        public DateTime Date { get; set; }

        public int Duration { get; set; }

        public string Comment { get; set; }
    }
}
