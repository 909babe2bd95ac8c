// Stand-in for the POS host API's data types (written from the plug-in's calls).
using System;
using System.Collections.Generic;
using System.Drawing;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.Editors.Stubs;

namespace Resto.Front.Api.Data.Common
{
    public class Restaurant
    {
        public string CompanyName { get; set; } = "";
        public string IikoUid { get; set; } = "";
        public string TaxId { get; set; }
        public int? CrmId { get; set; }
        public string Address { get; set; }
        public Currency Currency { get; set; }
    }

    public class Currency
    {
        public string IsoName { get; set; }
    }
}

namespace Resto.Front.Api.Data.Security
{
    /// <summary>Issued only by IOperationService.AuthenticateByPin.</summary>
    public interface ICredentials
    {
    }

    public class User
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsSessionOpen { get; set; }
        public string CellPhone { get; set; }
    }
}

namespace Resto.Front.Api.Data.Assortment
{
    public class Product
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public string ForeignName { get; set; }
        public string DescriptionForeign { get; set; }
        public decimal Price { get; set; }
        public bool IsActive { get; set; }
        public string Number { get; set; }
    }
}

namespace Resto.Front.Api.Data.Brd
{
    public enum ReserveStatus { Created, Confirmed, Closed }

    public enum ReserveCancelReason { Decline, NoGuests, Unknown }

    public interface IReserve : IReserveStub
    {
        ReserveStatus Status { get; }
        ReserveCancelReason? CancelReason { get; }
        DateTime EstimatedStartTime { get; }
        TimeSpan Duration { get; }
        DateTime? GuestsComingTime { get; }
        int GuestsCount { get; }
        string Comment { get; }
        Guid ExternalId { get; }
        /// <summary>True when an order is bound to the reserve.</summary>
        bool IsBanquet { get; }
        IClient Client { get; }
        IOrder Order { get; }
        IReadOnlyList<ITable> Tables { get; }
    }

    public interface IClient
    {
        Guid Id { get; }
        string Name { get; }
        string Surname { get; }
        IReadOnlyList<Phone> Phones { get; }
    }

    public class Phone
    {
        public string Value { get; set; }
        public bool IsMain { get; set; }
    }

    /// <summary>A phone as the plug-in hands it to CreateClient and ChangeClientPhones.</summary>
    public class PhoneDto
    {
        public string PhoneValue { get; set; }
        public bool IsMain { get; set; }
    }
}

namespace Resto.Front.Api.Data.Orders
{
    public enum OrderStatus { New, Bill, Closed, Deleted }

    public enum OrderItemStatus { Waiting, Cooking, Printed, VerificationPending, Ready }

    public interface IOrder : IOrderStub
    {
        OrderStatus Status { get; }
        DateTime OpenTime { get; }
        DateTime? BillTime { get; }
        DateTime? CloseTime { get; }
        /// <summary>Sum of price times amount over the items that are not deleted.</summary>
        decimal FullSum { get; }
        /// <summary>Sum of the result sums of the items that are not deleted.</summary>
        decimal ResultSum { get; }
        int EstimatedGuestsCount { get; }
        /// <summary>True when a reserve is bound to the order.</summary>
        bool IsBanquetOrder { get; }
        IReadOnlyList<Guid> CustomerIds { get; }
        IReadOnlyList<ITable> Tables { get; }
        IReadOnlyList<IOrderItem> Items { get; }
        IReserve Reserve { get; }
    }

    public interface IOrderItem
    {
        Guid Id { get; }
        bool Deleted { get; }
    }

    public interface IOrderProductItem : IOrderItem
    {
        Product Product { get; }
        OrderGuest Guest { get; }
        User Waiter { get; }
        OrderItemStatus Status { get; }
        decimal Price { get; }
        decimal Cost { get; }
        decimal ResultSum { get; }
        decimal Amount { get; }
        DateTime? CookingStartTime { get; }
        DateTime? CookingFinishTime { get; }
        /// <summary>From cooking start to cooking finish.</summary>
        TimeSpan? CookingTime { get; }
        DateTime? ServeTime { get; }
        OrderItemComment Comment { get; }
    }

    public class OrderGuest
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class OrderItemComment
    {
        public string Comment { get; set; }
    }
}

namespace Resto.Front.Api.Data.Organization.Sections
{
    public interface ITable
    {
        Guid Id { get; }
        int Number { get; }
        int SeatingCapacity { get; }
    }

    public interface IRestaurantSection
    {
        Guid Id { get; }
        string Name { get; }
        IReadOnlyList<ITable> Tables { get; }
    }

    /// <summary>The floor schema of a section.</summary>
    public class SectionSchema
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public List<RestaurantSectionMark> MarkElements { get; set; } = new List<RestaurantSectionMark>();
        public List<RestaurantSectionImage> ImageElements { get; set; } = new List<RestaurantSectionImage>();
        public List<RestaurantSectionTable> TableElements { get; set; } = new List<RestaurantSectionTable>();
        public List<RestaurantSectionRectangle> RectangleElements { get; set; } = new List<RestaurantSectionRectangle>();
        public List<RestaurantSectionEllipse> EllipseElements { get; set; } = new List<RestaurantSectionEllipse>();
    }

    public abstract class SectionSchemaElement
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public double Angle { get; set; }
    }

    public class RestaurantSectionMark : SectionSchemaElement
    {
        public string Text { get; set; }
        public Color Color { get; set; }
        public FontInfo Font { get; set; }
    }

    public class RestaurantSectionImage : SectionSchemaElement
    {
        public byte[] Image { get; set; }
    }

    public class RestaurantSectionTable : SectionSchemaElement
    {
        public ITable Table { get; set; }
    }

    public class RestaurantSectionRectangle : SectionSchemaElement
    {
        public Color Color { get; set; }
    }

    public class RestaurantSectionEllipse : SectionSchemaElement
    {
        public Color Color { get; set; }
    }
}

namespace Resto.Front.Api.Data.View
{
    public enum FontStyle { Regular, Bold, Italic, StrikeThrouugh, Underline }

    public class FontInfo
    {
        public string FontFamily { get; set; }
        public double Size { get; set; }
        public FontStyle FontStyle { get; set; }
    }
}
