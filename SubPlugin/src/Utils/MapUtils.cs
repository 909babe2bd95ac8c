/*
 * Converts front-office reserves, orders and order items into the protobuf input DTOs, both for
 * single records and for bulk sync batches. Related orders are found through a customer-id index
 * that maps each customer to the orders listing it. The single-record entry points build that
 * index from all current orders via PluginContext, while the sync overloads build it once from the
 * passed list and share it across every conversion. A closed order absorbs the totals of other
 * closed orders with the same customers that fall inside its open–close window, and item export
 * moves the items of such nested orders to the enclosing one, so sums and items end up under the
 * same order id. A closed reserve without a linked order is matched to an order by client and by
 * an opening time within 30 seconds of the guests' arrival.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using Resto.Front.Api;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization.Sections;
using SubPlugin.Services;

namespace SubPlugin.Utils
{
    public static class MapUtils
    {
        /// <summary>
        /// Builds a fresh customer index from all current orders on every call, so converting many
        /// reserves one by one rebuilds it each time; the sync overload builds it only once.
        /// </summary>
        public static BookingInDtoV1 ToDto(IReserve value)
        {
            return ToDto(value, GetDictionary());
        }

        private static BookingInDtoV1 ToDto(
            IReserve value,
            IReadOnlyDictionary<Guid, List<IOrder>> dictionary)
        {
            // A closed reserve with a client but no order link is matched to an order by time
            // instead, and the Client check lets FindOrder read reserve.Client.Id. Any other
            // reserve uses its linked order, which may be null and then gives a booking without an
            // order.
            if (value.Order == null && value.Client != null && value.Status == ReserveStatus.Closed)
            {
                var order = FindOrder(value, dictionary);
                return ToDto(value, ToDtoPrepaid(order, dictionary));
            }
            else
            {
                return ToDto(value, ToDtoPrepaid(value.Order, dictionary));
            }
        }

        /// <summary>
        /// Uses the given order as it is and skips the arrival-time lookup that the reserve-only
        /// overload does for closed reserves.
        /// </summary>
        public static BookingInDtoV1 ToDto(IReserve reserve, IOrder? order)
        {
            return ToDto(reserve, ToDtoPrepaid(order, GetDictionary()));
        }
        
        private static BookingInDtoV1 ToDto(IReserve reserve, OrderInDtoV1? order)
        {
            // ClosedDate comes from the guests' arrival time and Date from the estimated start.
            // Duration is cut to whole minutes, so 1 h 30 min 40 s gives 90. An empty ExternalId
            // Guid is sent as an empty string, and a missing client gives empty names.
            var dto = new BookingInDtoV1
            {
                CancelReason = MapCancelReason(reserve.CancelReason),
                ClosedDate = DateTimeUtil.GetSecondsFromDateTime(reserve.GuestsComingTime),
                Comment = reserve.Comment,
                Date = DateTimeUtil.GetSecondsFromDateTime(reserve.EstimatedStartTime),
                Duration = (int) reserve.Duration.TotalMinutes,
                ExternalId = reserve.ExternalId != Guid.Empty ? reserve.ExternalId.ToString() : string.Empty,
                FirstName = reserve.Client?.Name ?? string.Empty,
                Guid = reserve.Id.ToString(),
                LastName = reserve.Client?.Surname ?? string.Empty,
                Order = order,
                Phone = reserve.Client?.Phones.FirstOrDefault()?.Value,
                Persons = reserve.GuestsCount,
                State = MapState(reserve.Status),
                IsBanquet = reserve.IsBanquet
            };

            // Each reserved table is converted by TableService and appended to the repeated Tables
            // field.
            foreach (var table in reserve.Tables)
            {
                dto.Tables.Add(TableService.ToGrpcDto(table));
            }

            return dto;
        }

        /// <summary>
        /// Builds the customer index from all current orders just for this one call.
        /// </summary>
        public static OrderInDtoV1? ToDtoPrepaid(IOrder order)
        {
            return ToDtoPrepaid(order, GetDictionary());
        }
        
        private static OrderInDtoV1? ToDtoPrepaid(IOrder order, IReadOnlyDictionary<Guid, List<IOrder>> dictionary)
        {
            // A null order gives a null DTO, which the booking mappers pass on as a booking
            // without an order.
            if (order == null)
            {
                return null;
            }

            // Decimals are cast to double. FullSum and ReceiptAmount start from this order alone
            // and may be increased below.
            var dto = new OrderInDtoV1
            {
                FullSum = (double) order.FullSum,
                Id = order.Id.ToString(),
                IsBanquet = order.IsBanquetOrder,
                Persons = order.EstimatedGuestsCount,
                ReceiptAmount = (double) order.ResultSum,
                State = MapStatus(order.Status),
                OpenedDate = DateTimeUtil.GetSecondsFromDateTime(order.OpenTime),
                ClosedDate = DateTimeUtil.GetSecondsFromDateTime(order.CloseTime),
                PaidDate = DateTimeUtil.GetSecondsFromDateTime(order.BillTime),
            };

            foreach (var table in order.Tables)
            {
                dto.Tables.Add(TableService.ToGrpcDto(table));
            }

            // Only closed orders absorb other orders' totals; new, billed or deleted orders report
            // just their own sums.
            if (order.Status != OrderStatus.Closed) { return dto; } 

            // Candidates are other closed orders with exactly the same customer ids in the same
            // sequence, whose whole open–close span lies inside this order's span. Example: this
            // order runs 10:00–12:00 with FullSum 100, and another runs 10:30–11:15 with FullSum
            // 40 and ResultSum 35. The DTO then reports FullSum 140, and its ReceiptAmount grows
            // by 35.
            var orders = GetOrders(order, dictionary)
                .Where(o => !o.Id.Equals(order.Id))
                .Where(o => o.Status == OrderStatus.Closed)
                .Where(o => o.CustomerIds.SequenceEqual(order.CustomerIds))
                .Where(o => order.OpenTime <= o.OpenTime && order.CloseTime >= o.CloseTime)
                .ToList();

            if (!orders.Any()) { return dto; }
            
            foreach (var o in orders)
            {
                dto.FullSum += (double) o.FullSum;
                dto.ReceiptAmount += (double) o.ResultSum;
            }
            
            return dto;
        }
        
        /// <summary>
        /// Collects every order indexed under any of this order's customers, including the order
        /// itself. An order with no customer ids gives an empty result.
        /// </summary>
        private static IEnumerable<IOrder> GetOrders(IOrder order, IReadOnlyDictionary<Guid, List<IOrder>> dictionary)
        {
            List<IOrder> result = new();
            
            // An order listed under several of its customers is found once per matching customer,
            // and is returned once.
            foreach (var customerId in order.CustomerIds)
            {
                if (dictionary.TryGetValue(customerId, out var orders))
                {
                    result.AddRange(orders);
                }
            }

            return result.Distinct();
        }
        
        /// <summary>
        /// The index is built only from the passed orders, so related-order lookups for both
        /// bookings and orders see just this batch. Every order is also added in its own right,
        /// including orders whose totals were rolled into an enclosing order.
        /// </summary>
        public static PluginSyncInDtoV1 ToDto(IEnumerable<IReserve> reserves, List<IOrder> orders)
        {
            var dto = new PluginSyncInDtoV1();
            var dictionary = GetDictionary(orders);
            
            foreach (var reserve in reserves)
            {
                dto.Bookings.Add(ToDto(reserve, dictionary));
            }

            foreach (var order in orders)
            {
                dto.Orders.Add(ToDtoPrepaid(order, dictionary));
            }

            return dto;
        }

        /// <summary>
        /// Flattens the product items of every passed order into one list and tags each item with
        /// the id of the order its totals are reported under.
        /// </summary>
        public static PluginSyncItemsInDtoV1 ToDto(List<IOrder> orders)
        {
            var dto = new PluginSyncItemsInDtoV1();
            var dictionary = GetDictionary(orders);
            
            foreach (var order in orders)
            {
                // Only product items are exported; items of any other type are skipped.
                var items = order.Items.OfType<IOrderProductItem>().ToList();
                var orderId = order.Id;

                if (order.Status == OrderStatus.Closed)
                {
                    // Unlike ToDtoPrepaid, the order itself is not excluded here, so with no
                    // enclosing order it can match its own window and keep its own id. Among
                    // matches, the one with the earliest opening time wins. Example: orders
                    // 10:00–12:00 and 10:30–11:15 with the same customers; items of the 10:30
                    // order are sent under the 10:00 order's id.
                    var o = GetOrders(order, dictionary)
                        .Where(o => o.Status == OrderStatus.Closed)
                        .Where(o => o.CustomerIds.SequenceEqual(order.CustomerIds))
                        .OrderBy(o => o.OpenTime)
                        .FirstOrDefault(o => o.OpenTime <= order.OpenTime && o.CloseTime >= order.CloseTime);
                    
                    if (o != null)
                    {
                        orderId = o.Id;
                    }
                }

                foreach (var item in items.Select(item => ToDto(item, orderId)))
                {
                    dto.Items.Add(item);
                }
            }

            return dto;
        }

        /// <summary>
        /// CookingTimeSeconds keeps only whole seconds, so 125.7 s gives 125, and it stays null
        /// when no cooking time is set.
        /// </summary>
        private static ItemInDtoV1 ToDto(IOrderProductItem item, Guid orderId)
        {
            var dto = new ItemInDtoV1
            {
                Id = item.Id.ToString(),
                OrderId = orderId.ToString(),
                Price = (double) item.Price,
                Cost = (double) item.Cost,
                ResultSum = (double) item.ResultSum,
                Amount = (double) item.Amount,
                CookingStartTime = DateTimeUtil.GetSecondsFromDateTime(item.CookingStartTime),
                CookingFinishTime = DateTimeUtil.GetSecondsFromDateTime(item.CookingFinishTime),
                CookingTimeSeconds = (long?) item.CookingTime?.TotalSeconds,
                ServeTime = DateTimeUtil.GetSecondsFromDateTime(item.ServeTime),
                Comment = item.Comment?.Comment ?? string.Empty,
                Status = MapStatus(item.Status),
                IsDeleted = item.Deleted
            };

            // The guest, waiter and product sub-messages are set only when present, and their null
            // strings become empty strings.
            if (item.Guest != null)
            {
                dto.Guest = new ItemInDtoV1.Types.GuestInDtoV1
                {
                    Id = item.Guest.Id.ToString(),
                    Name = item.Guest.Name ?? string.Empty
                };
            }

            if (item.Waiter != null)
            {
                var user = item.Waiter;
                dto.Waiter = new ItemInDtoV1.Types.WaiterInDtoV1
                {
                    Id = user.Id.ToString(),
                    Name = user.Name ?? string.Empty,
                    IsSessionOpen = user.IsSessionOpen,
                    CellPhone = user.CellPhone ?? string.Empty
                };
            }

            // Without a product, the item is returned with only the fields set so far.
            if (item.Product == null) { return dto; }
            
            var product = item.Product;
            dto.Product = new ItemInDtoV1.Types.ProductInDtoV1
            {
                Id = product.Id.ToString(),
                Name = product.Name ?? string.Empty,
                FullName = product.FullName ?? string.Empty,
                Description = product.Description ?? string.Empty,
                ForeignName = product.ForeignName ?? string.Empty,
                DescriptionForeign = product.DescriptionForeign ?? string.Empty,
                Price = (double) product.Price,
                IsActive = product.IsActive,
                Number = product.Number
            };

            return dto;
        }

        /// <summary>
        /// Loads all orders through PluginContext.Operations and indexes them by customer id.
        /// </summary>
        private static IReadOnlyDictionary<Guid, List<IOrder>> GetDictionary()
        {
            var orders = PluginContext.Operations.GetOrders(false, false);
            return GetDictionary(orders);
        }
        
        /// <summary>
        /// Each order is appended under every one of its customer ids. An order with two customers
        /// therefore sits in two lists, and an order with none is not indexed at all.
        /// </summary>
        private static IReadOnlyDictionary<Guid, List<IOrder>> GetDictionary(IEnumerable<IOrder> orders)
        {
            var dictionary = new ConcurrentDictionary<Guid, List<IOrder>>();
            
            foreach (var order in orders)
            {
                foreach (var customerId in order.CustomerIds)
                {
                    dictionary.GetOrAdd(customerId, _ => new List<IOrder>()).Add(order);
                }
            }
            
            return dictionary;

        }

        /// <summary>
        /// The order's own reserve link wins. Otherwise the nearest reserve whose client is one of
        /// the order's customers and whose arrival time is within 30 seconds of the order opening
        /// is chosen; null is returned if none qualifies.
        /// </summary>
        public static IReserve FindReserve(IEnumerable<IReserve> reserves, IOrder order)
        {
            if (order.Reserve != null)
            {
                return order.Reserve;
            }

            var reserve = reserves
                .Where(reserve => reserve.Client != null && order.CustomerIds.Contains(reserve.Client.Id))
                .Where(reserve => reserve.GuestsComingTime != null)
                .Where(reserve =>
                {
                    var timeSpan = order.OpenTime.Subtract(reserve.GuestsComingTime.Value);
                    return Math.Abs(timeSpan.TotalSeconds) <= 30;
                })
                .OrderBy(reserve =>
                {
                    var timeSpan = order.OpenTime.Subtract(reserve.GuestsComingTime.Value);
                    return Math.Abs(timeSpan.TotalSeconds);
                })
                .FirstOrDefault();

            return reserve;
        }
        
        /// <summary>
        /// Works like FindReserve in reverse. Among the client's indexed orders, it picks the one
        /// opened nearest the arrival time, within 30 seconds either way. Example: with arrival at
        /// 19:00:00, orders opened at 18:59:50 and 19:00:20 differ by 10 and 20 seconds, so the
        /// 18:59:50 order wins, and one opened at 19:00:45 is ignored.
        /// </summary>
        private static IOrder? FindOrder(IReserve reserve, IReadOnlyDictionary<Guid, List<IOrder>> dictionary)
        {
            if (reserve.GuestsComingTime == null)
            {
                return null;
            }
            
            // reserve.Client is non-null here because the only caller checks it first.
            if (!dictionary.TryGetValue(reserve.Client.Id, out var orders))
            {
                return null;
            }
            
            var order = orders
                .Where(order =>
                {
                    var timeSpan = order.OpenTime.Subtract(reserve.GuestsComingTime.GetValueOrDefault());
                    return Math.Abs(timeSpan.TotalSeconds) <= 30;
                })
                .OrderBy(order =>
                {
                    var timeSpan = order.OpenTime.Subtract(reserve.GuestsComingTime.GetValueOrDefault());
                    return Math.Abs(timeSpan.TotalSeconds);
                })
                .FirstOrDefault();

            return order;
        }
        
        /// <summary>
        /// A null or Unknown reason maps to None.
        /// </summary>
        private static BookingInDtoV1.Types.CancelReason MapCancelReason(ReserveCancelReason? cancelReason)
        {
            return cancelReason switch
            {
                ReserveCancelReason.Decline => BookingInDtoV1.Types.CancelReason.Decline,
                ReserveCancelReason.NoGuests => BookingInDtoV1.Types.CancelReason.NoGuests,
                ReserveCancelReason.Unknown => BookingInDtoV1.Types.CancelReason.None,
                _ => BookingInDtoV1.Types.CancelReason.None
            };
        }

        /// <summary>
        /// Statuses without a counterpart map to None.
        /// </summary>
        private static BookingInDtoV1.Types.BookingState MapState(ReserveStatus reserveStatus)
        {
            return reserveStatus switch
            {
                ReserveStatus.Confirmed => BookingInDtoV1.Types.BookingState.Confirmed,
                ReserveStatus.Created => BookingInDtoV1.Types.BookingState.Created,
                ReserveStatus.Closed => BookingInDtoV1.Types.BookingState.Closed,
                _ => BookingInDtoV1.Types.BookingState.None
            };
        }

        /// <summary>
        /// The front's Bill status is reported as Opened, and unlisted statuses become None.
        /// </summary>
        private static OrderInDtoV1.Types.OrderState MapStatus(OrderStatus orderStatus)
        {
            return orderStatus switch
            {
                OrderStatus.New => OrderInDtoV1.Types.OrderState.New,
                OrderStatus.Bill => OrderInDtoV1.Types.OrderState.Opened,
                OrderStatus.Closed => OrderInDtoV1.Types.OrderState.Closed,
                OrderStatus.Deleted => OrderInDtoV1.Types.OrderState.Deleted,
                _ => OrderInDtoV1.Types.OrderState.None
            };
        }

        /// <summary>
        /// Unlisted item statuses become None.
        /// </summary>
        private static ItemInDtoV1.Types.ItemStatus MapStatus(OrderItemStatus status)
        {
            return status switch
            {
                OrderItemStatus.Waiting => ItemInDtoV1.Types.ItemStatus.Waiting,
                OrderItemStatus.Cooking => ItemInDtoV1.Types.ItemStatus.Cooking,
                OrderItemStatus.Printed => ItemInDtoV1.Types.ItemStatus.Printed,
                OrderItemStatus.VerificationPending => ItemInDtoV1.Types.ItemStatus.VerificationPending,
                OrderItemStatus.Ready => ItemInDtoV1.Types.ItemStatus.Ready,
                _ => ItemInDtoV1.Types.ItemStatus.None
            };
        }
    }
}
