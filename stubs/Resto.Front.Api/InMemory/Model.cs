// Stand-in for the POS host: the in-memory POS's records, read from its JSON data file and changed by edit sessions.
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.Security;

namespace Resto.Front.Api.InMemory
{
    internal sealed class Table : ITable
    {
        public Guid Id { get; set; }
        public int Number { get; set; }
        public int SeatingCapacity { get; set; }
    }

    internal sealed class Section : IRestaurantSection
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IReadOnlyList<ITable> Tables { get; set; } = new List<ITable>();
        public SectionSchema Schema { get; set; }
    }

    internal sealed class PosUser : User
    {
        public string Pin { get; set; }
    }

    internal sealed class Client : IClient
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public IReadOnlyList<Phone> Phones { get; set; } = new List<Phone>();

        public static IReadOnlyList<Phone> ToPhones(IEnumerable<PhoneDto> phones) =>
            phones.Select(p => new Phone {Value = p.PhoneValue, IsMain = p.IsMain}).ToList();
    }

    internal sealed class Reserve : IReserve
    {
        public Guid Id { get; set; }
        public ReserveStatus Status { get; set; }
        public ReserveCancelReason? CancelReason { get; set; }
        public DateTime EstimatedStartTime { get; set; }
        public TimeSpan Duration { get; set; }
        public DateTime? GuestsComingTime { get; set; }
        public int GuestsCount { get; set; }
        public string Comment { get; set; } = "";
        public Guid ExternalId { get; set; }
        public bool IsBanquet => Order != null;
        public IClient Client { get; set; }
        public IOrder Order { get; set; }
        public IReadOnlyList<ITable> Tables { get; set; } = new List<ITable>();
    }

    internal sealed class Order : IOrder
    {
        public Guid Id { get; set; }
        public OrderStatus Status { get; set; }
        public DateTime OpenTime { get; set; }
        public DateTime? BillTime { get; set; }
        public DateTime? CloseTime { get; set; }
        public decimal FullSum => Products.Sum(i => i.Price * i.Amount);
        public decimal ResultSum => Products.Sum(i => i.ResultSum);
        public int EstimatedGuestsCount { get; set; }
        public bool IsBanquetOrder => Reserve != null;
        public IReadOnlyList<Guid> CustomerIds { get; set; } = new List<Guid>();
        public IReadOnlyList<ITable> Tables { get; set; } = new List<ITable>();
        public List<OrderGuest> Guests { get; set; } = new List<OrderGuest>();
        public IReadOnlyList<IOrderItem> Items { get; set; } = new List<IOrderItem>();
        public IReserve Reserve { get; set; }

        private IEnumerable<ProductItem> Products => Items.OfType<ProductItem>().Where(i => !i.Deleted);

        /// <summary>A copy whose item list leaves the deleted items out.</summary>
        public Order WithoutDeletedItems()
        {
            var copy = (Order) MemberwiseClone();
            copy.Items = Items.Where(i => !i.Deleted).ToList();
            return copy;
        }
    }

    internal sealed class ProductItem : IOrderProductItem
    {
        public Guid Id { get; set; }
        public bool Deleted { get; set; }
        public Product Product { get; set; }
        public OrderGuest Guest { get; set; }
        public User Waiter { get; set; }
        public OrderItemStatus Status { get; set; }
        public decimal Price { get; set; }
        public decimal Cost { get; set; }
        public decimal ResultSum { get; set; }
        public decimal Amount { get; set; }
        public DateTime? CookingStartTime { get; set; }
        public DateTime? CookingFinishTime { get; set; }
        public TimeSpan? CookingTime => CookingFinishTime - CookingStartTime;
        public DateTime? ServeTime { get; set; }
        public OrderItemComment Comment { get; set; }
    }

    internal sealed class Credentials : ICredentials
    {
        public Credentials(InMemoryPos pos)
        {
            Pos = pos;
        }

        public InMemoryPos Pos { get; }
    }

    /// <summary>Hands each value to every observer subscribed at that moment.</summary>
    internal sealed class Subject<T> : IObservable<T>
    {
        private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();

        /// <summary>The plug-in never unsubscribes, so no handle for it is returned.</summary>
        public IDisposable Subscribe(IObserver<T> observer)
        {
            lock (_observers) _observers.Add(observer);
            // In this stub Subscribe returns null, where an IObservable<T> gives back a disposable
            // handle that ends the subscription; here an observer stays subscribed for the life of
            // the object.
            return null;
        }

        public void OnNext(T value)
        {
            IObserver<T>[] observers;
            lock (_observers) observers = _observers.ToArray();
            foreach (var observer in observers) observer.OnNext(value);
        }
    }
}
