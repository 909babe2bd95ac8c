// Stand-in for the POS host API (written from the plug-in's calls): context, services, views, attribute, extensions.
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;

namespace Resto.Front.Api
{
    /// <summary>Set by the host before the plug-in is created.</summary>
    public static class PluginContext
    {
        public static IOperationService Operations { get; private set; }
        public static INotificationService Notifications { get; private set; }
        public static ILog Log { get; private set; }

        public static void Initialize(IOperationService operations, INotificationService notifications, ILog log)
        {
            Operations = operations;
            Notifications = notifications;
            Log = log;
        }
    }

    public interface IOperationService
    {
        Restaurant GetHostRestaurant();
        /// <summary>Throws AuthenticationException for a null, empty or unknown PIN.</summary>
        ICredentials AuthenticateByPin(string pin);
        IReadOnlyList<IReserve> GetReserves();
        IReadOnlyList<IOrder> GetOrders(bool includeDeleted, bool includeDeletedItems);
        IReadOnlyList<IRestaurantSection> GetRestaurantSections();
        SectionSchema TryGetSectionSchemaByRestaurantSection(IRestaurantSection section);
        ITable TryGetTableById(Guid id);
        /// <summary>Throws KeyNotFoundException when no section holds the table.</summary>
        ITable GetTableById(Guid id);
        IReadOnlyList<IClient> GetClients(ICredentials credentials);
        IClient CreateClient(Guid id, string name, IEnumerable<PhoneDto> phones, string surname, DateTime created,
            ICredentials credentials);
        IEditSession CreateEditSession();
        /// <summary>Applies the session's changes in order, then raises one change event per changed reserve and order.</summary>
        void SubmitChanges(IEditSession session, ICredentials credentials);
        void AddButtonToPluginsMenu(string caption, Action<(IViewManager viewManager, string caption)> callback);
    }

    public interface INotificationService
    {
        IObservable<IReserve> ReserveChanged { get; }
        IObservable<IOrder> OrderChanged { get; }
    }

    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
    }

    public interface IViewManager
    {
        /// <summary>Returns the typed text, or null when cancelled.</summary>
        string ShowInputDialog(string title);
        void ShowOkPopup(string title, string message);
    }
}

namespace Resto.Front.Api.Attributes
{
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}

namespace Resto.Front.Api.Extensions
{
    public static class OperationServiceExtensions
    {
        /// <summary>The client with a phone equal to the given one, or null.</summary>
        public static IClient TryGetClientByPhone(this IOperationService operations, string phone,
            ICredentials credentials)
        {
            return operations.GetClients(credentials).FirstOrDefault(c => c.Phones.Any(p => p.Value == phone));
        }
    }
}
