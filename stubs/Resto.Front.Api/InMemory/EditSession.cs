// Stand-in for the POS host: an edit session that records changes for InMemoryPos.SubmitChanges to apply.
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Editors.Stubs;

namespace Resto.Front.Api.InMemory
{
    internal sealed class EditSession : IEditSession
    {
        public EditSession(InMemoryPos pos)
        {
            Pos = pos;
        }

        public InMemoryPos Pos { get; }

        /// <summary>Each change with the record it touches, in the order they were made.</summary>
        public List<(object Target, Action Apply)> Changes { get; } = new List<(object, Action)>();

        public IReserveStub CreateReserve(DateTime estimatedStartTime, IClient client, IEnumerable<ITable> tables)
        {
            var reserve = new Reserve
            {
                Id = Guid.NewGuid(),
                Status = ReserveStatus.Created,
                EstimatedStartTime = estimatedStartTime,
                Client = client,
                Tables = tables.ToList()
            };
            Changes.Add((reserve, () => Pos.Reserves.Add(reserve)));
            return reserve;
        }

        public IOrderStub CreateOrder(IEnumerable<ITable> tables, bool open)
        {
            // The in-memory POS keeps no separate state for an order that is not opened yet.
            var order = new Order
            {
                Id = Guid.NewGuid(),
                Status = OrderStatus.New,
                OpenTime = DateTime.Now,
                Tables = tables.ToList()
            };
            Changes.Add((order, () => Pos.Orders.Add(order)));
            return order;
        }

        public void ChangeReserveEstimatedStartTime(DateTime estimatedStartTime, IReserveStub reserve) =>
            Edit((Reserve) reserve, r => r.EstimatedStartTime = estimatedStartTime);

        public void ChangeReserveDuration(TimeSpan duration, IReserveStub reserve) =>
            Edit((Reserve) reserve, r => r.Duration = duration);

        public void ChangeReserveGuestsCount(int guestsCount, IReserveStub reserve) =>
            Edit((Reserve) reserve, r => r.GuestsCount = guestsCount);

        public void ChangeReserveComment(string comment, IReserveStub reserve) =>
            Edit((Reserve) reserve, r => r.Comment = comment);

        public void ChangeReserveTables(IEnumerable<ITable> tables, IReserveStub reserve)
        {
            var list = tables.ToList();
            Edit((Reserve) reserve, r => r.Tables = list);
        }

        /// <summary>A closed reserve cannot be edited, so cancelling one throws.</summary>
        public void CancelReserve(ReserveCancelReason reason, IReserveStub reserve)
        {
            if (((Reserve) reserve).Status == ReserveStatus.Closed)
            {
                throw new InvalidOperationException("The reserve is closed and cannot be edited");
            }

            Edit((Reserve) reserve, r =>
            {
                r.Status = ReserveStatus.Closed;
                r.CancelReason = reason;
            });
        }

        public void BindReserveToOrder(IReserveStub reserve, IOrderStub order)
        {
            var r = (Reserve) reserve;
            var o = (Order) order;
            Edit(r, x => x.Order = o);
            Edit(o, x => x.Reserve = r);
        }

        public void ChangeEstimatedOrderGuestsCount(int guestsCount, IOrderStub order) =>
            Edit((Order) order, o => o.EstimatedGuestsCount = guestsCount);

        public void AddOrderGuest(string name, IOrderStub order)
        {
            var guest = new OrderGuest {Id = Guid.NewGuid(), Name = name};
            Edit((Order) order, o => o.Guests.Add(guest));
        }

        public void ChangeClientName(string name, IClient client) => Edit((Client) client, c => c.Name = name);

        public void ChangeClientPhones(IEnumerable<PhoneDto> phones, IClient client)
        {
            var list = Client.ToPhones(phones);
            Edit((Client) client, c => c.Phones = list);
        }

        private void Edit<T>(T target, Action<T> change)
        {
            Changes.Add((target, () => change(target)));
        }
    }
}
