// Stand-in for the POS host API's edit session (written from the plug-in's calls).
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Editors.Stubs;

namespace Resto.Front.Api.Editors.Stubs
{
    /// <summary>A reserve as an edit session knows it, before or after it is submitted.</summary>
    public interface IReserveStub
    {
        Guid Id { get; }
    }

    /// <summary>An order as an edit session knows it, before or after it is submitted.</summary>
    public interface IOrderStub
    {
        Guid Id { get; }
    }
}

namespace Resto.Front.Api.Editors
{
    /// <summary>Records changes; IOperationService.SubmitChanges applies them.</summary>
    public interface IEditSession
    {
        /// <summary>A new reserve with status Created; its Id is set at once.</summary>
        IReserveStub CreateReserve(DateTime estimatedStartTime, IClient client, IEnumerable<ITable> tables);
        void ChangeReserveEstimatedStartTime(DateTime estimatedStartTime, IReserveStub reserve);
        void ChangeReserveDuration(TimeSpan duration, IReserveStub reserve);
        void ChangeReserveGuestsCount(int guestsCount, IReserveStub reserve);
        void ChangeReserveComment(string comment, IReserveStub reserve);
        void ChangeReserveTables(IEnumerable<ITable> tables, IReserveStub reserve);
        /// <summary>Sets status Closed and the given cancel reason.</summary>
        void CancelReserve(ReserveCancelReason reason, IReserveStub reserve);
        void BindReserveToOrder(IReserveStub reserve, IOrderStub order);
        /// <summary>A new order with status New; its Id is set at once.</summary>
        IOrderStub CreateOrder(IEnumerable<ITable> tables, bool open);
        void ChangeEstimatedOrderGuestsCount(int guestsCount, IOrderStub order);
        void AddOrderGuest(string name, IOrderStub order);
        void ChangeClientName(string name, IClient client);
        void ChangeClientPhones(IEnumerable<PhoneDto> phones, IClient client);
    }
}
