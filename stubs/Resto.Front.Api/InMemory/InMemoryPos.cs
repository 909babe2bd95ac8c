// Stand-in for the POS host: one in-memory POS behind the host API, loaded from a JSON data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;

namespace Resto.Front.Api.InMemory
{
    /// <summary>
    /// Both flags are ignored in this stub, so deleted orders and deleted items are always left
    /// out, while the host API returns them when includeDeleted or includeDeletedItems is true.
    /// </summary>
    public sealed class InMemoryPos : IOperationService, INotificationService
    {
        private readonly object _lock = new object();
        private readonly Subject<IReserve> _reserveChanged = new Subject<IReserve>();
        private readonly Subject<IOrder> _orderChanged = new Subject<IOrder>();
        private readonly List<(string Caption, Action<(IViewManager, string)> Callback)> _buttons =
            new List<(string, Action<(IViewManager, string)>)>();

        private InMemoryPos()
        {
        }

        [JsonProperty] private Restaurant Restaurant { get; set; } = new Restaurant();
        [JsonProperty] private List<PosUser> Users { get; set; } = new List<PosUser>();
        [JsonProperty] private List<Client> Clients { get; set; } = new List<Client>();
        [JsonProperty] private List<Section> Sections { get; set; } = new List<Section>();
        [JsonProperty] internal List<Order> Orders { get; set; } = new List<Order>();
        [JsonProperty] internal List<Reserve> Reserves { get; set; } = new List<Reserve>();

        public IObservable<IReserve> ReserveChanged => _reserveChanged;
        public IObservable<IOrder> OrderChanged => _orderChanged;

        /// <summary>The captions of the plugins-menu buttons, in the order they were added.</summary>
        public IReadOnlyList<string> PluginsMenuButtons
        {
            get
            {
                lock (_buttons) return _buttons.Select(b => b.Caption).ToList();
            }
        }

        /// <summary>
        /// Reads the restaurant from a JSON data file. One record refers to another written earlier in the file by
        /// {"$ref": "..."} to that record's "$id".
        /// </summary>
        public static InMemoryPos Load(string jsonPath)
        {
            var pos = new InMemoryPos();
            JsonConvert.PopulateObject(File.ReadAllText(jsonPath), pos, new JsonSerializerSettings
            {
                ContractResolver = new Resolver(),
                NullValueHandling = NullValueHandling.Ignore
            });
            foreach (var reserve in pos.Reserves.Where(r => r.Order != null))
            {
                ((Order) reserve.Order).Reserve = reserve;
            }

            return pos;
        }

        /// <summary>Calls the callback of the button at the index (from 0) with the given view manager.</summary>
        public void PressPluginsMenuButton(int index, IViewManager viewManager)
        {
            (string Caption, Action<(IViewManager, string)> Callback) button;
            lock (_buttons) button = _buttons[index];
            button.Callback((viewManager, button.Caption));
        }

        public void AddButtonToPluginsMenu(string caption, Action<(IViewManager viewManager, string caption)> callback)
        {
            lock (_buttons) _buttons.Add((caption, callback));
        }

        public Restaurant GetHostRestaurant() => Restaurant;

        public ICredentials AuthenticateByPin(string pin)
        {
            if (string.IsNullOrEmpty(pin) || Users.All(u => u.Pin != pin))
            {
                throw new AuthenticationException("No POS user has this PIN");
            }

            return new Credentials(this);
        }

        public IReadOnlyList<IReserve> GetReserves()
        {
            lock (_lock) return Reserves.ToList<IReserve>();
        }

        public IReadOnlyList<IOrder> GetOrders(bool includeDeleted, bool includeDeletedItems)
        {
            lock (_lock)
            {
                return Orders
                    .Where(o => o.Status != OrderStatus.Deleted)
                    .Select(o => o.Items.All(i => !i.Deleted) ? o : o.WithoutDeletedItems())
                    .ToList<IOrder>();
            }
        }

        public IReadOnlyList<IRestaurantSection> GetRestaurantSections() => Sections;

        public SectionSchema TryGetSectionSchemaByRestaurantSection(IRestaurantSection section) =>
            Sections.FirstOrDefault(s => s.Id == section.Id)?.Schema;

        public ITable TryGetTableById(Guid id) => Sections.SelectMany(s => s.Tables).FirstOrDefault(t => t.Id == id);

        public ITable GetTableById(Guid id) => TryGetTableById(id) ?? throw new KeyNotFoundException("No table " + id);

        public IReadOnlyList<IClient> GetClients(ICredentials credentials)
        {
            Check(credentials);
            lock (_lock) return Clients.ToList<IClient>();
        }

        public IClient CreateClient(Guid id, string name, IEnumerable<PhoneDto> phones, string surname,
            DateTime created, ICredentials credentials)
        {
            Check(credentials);
            var client = new Client {Id = id, Name = name, Surname = surname, Phones = Client.ToPhones(phones)};
            lock (_lock) Clients.Add(client);
            return client;
        }

        public IEditSession CreateEditSession() => new EditSession(this);

        public void SubmitChanges(IEditSession session, ICredentials credentials)
        {
            Check(credentials);
            var edit = (EditSession) session;
            List<object> changed;
            lock (_lock)
            {
                foreach (var change in edit.Changes)
                {
                    change.Apply();
                }

                changed = edit.Changes.Select(c => c.Target).Distinct().ToList();
                edit.Changes.Clear();
            }

            foreach (var reserve in changed.OfType<IReserve>())
            {
                _reserveChanged.OnNext(reserve);
            }

            foreach (var order in changed.OfType<IOrder>())
            {
                _orderChanged.OnNext(order);
            }
        }

        private void Check(ICredentials credentials)
        {
            if (!(credentials is Credentials c) || c.Pos != this)
            {
                throw new AuthenticationException("The credentials were not issued by AuthenticateByPin");
            }
        }

        /// <summary>Reads each interface-typed value of the data file as the in-memory record that implements it.</summary>
        private sealed class Resolver : DefaultContractResolver
        {
            private static readonly Dictionary<Type, Type> Records = new Dictionary<Type, Type>
            {
                {typeof(ITable), typeof(Table)},
                {typeof(IClient), typeof(Client)},
                {typeof(IReserve), typeof(Reserve)},
                {typeof(IOrder), typeof(Order)},
                {typeof(IOrderItem), typeof(ProductItem)}
            };

            protected override JsonContract CreateContract(Type objectType) =>
                base.CreateContract(Records.TryGetValue(objectType, out var type) ? type : objectType);
        }
    }

    /// <summary>Writes each log line to the console with the time and level.</summary>
    public sealed class ConsoleLog : ILog
    {
        public void Info(string message) => Write("INFO", message);

        public void Warn(string message) => Write("WARN", message);

        public void Error(string message) => Write("ERROR", message);

        private static void Write(string level, string message) =>
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {level} {message}");
    }
}
