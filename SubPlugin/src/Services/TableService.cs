/*
 * Converts between front API tables and the gRPC and window DTOs. It resolves the ids in incoming
 * DTOs to ITable objects and builds outgoing TableInDtoV1 messages, looking up a table's hall by
 * section membership when the caller does not supply one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization.Sections;
using SubPlugin.Api.Http.Table;

namespace SubPlugin.Services
{
    public static class TableService
    {
        private static ITable GetTable(TableOutDtoV1 table)
        {
            return PluginContext.Operations.TryGetTableById(Guid.Parse(table.Id));
        }
        
        private static ITable GetTable(WindowTableDto windowTable)
        {
            return PluginContext.Operations.TryGetTableById(windowTable.Id);
        }
        
        /// <summary>
        /// Ids that resolve to no table are dropped, so the result can be shorter than the input. A
        /// malformed id string makes Guid.Parse throw for the whole call.
        /// </summary>
        public static List<ITable> GetTables(IEnumerable<TableOutDtoV1> tables)
        {
            return tables.Select(GetTable).Where(x => x != null).ToList();
        }
        
        public static List<ITable> GetTables(IEnumerable<WindowTableDto> tables)
        {
            return tables.Select(GetTable).Where(x => x != null).ToList();
        }

        /// <summary>
        /// A null DTO or an empty id returns null without any lookup.
        /// </summary>
        public static ITable GetOutTable(TableOutDtoV1 table)
        {
            return !string.IsNullOrEmpty(table?.Id) 
                ? PluginContext.Operations.GetTableById(Guid.Parse(table.Id)) 
                : null;
        }

        public static TableInDtoV1 ToGrpcDto(ITable table)
        {
            return ToGrpcDto(table, GetHall(table.Id), table.SeatingCapacity);
        }

        /// <summary>
        /// A null hall is sent as an empty string.
        /// </summary>
        public static TableInDtoV1 ToGrpcDto(ITable table, string hall, int capacity)
        {
            return new TableInDtoV1
            {
                Hall = hall ?? "",
                Capacity = capacity,
                Number = table.Number,
                Id = table.Id.ToString()
            };
        }

        public static IEnumerable<TableInDtoV1> ToDto(IEnumerable<ITable> tables)
        {
            return tables.Select(ToGrpcDto).ToList();
        }

        public static List<WindowTableDto> ToWindowDto(IEnumerable<TableOutDtoV1> tables)
        {
            return tables.Select(ToWindowDto).ToList();
        }
        
        /// <summary>
        /// new Guid(string) throws when the id is not a valid Guid.
        /// </summary>
        public static WindowTableDto ToWindowDto(TableOutDtoV1 table)
        {
            return new WindowTableDto
            {
                Id = new Guid(table.Id),
                Hall = table.Hall,
                Number = table.Number
            };
        }

        /// <summary>
        /// Scans every section for one containing the table and returns the first match's name.
        /// Returns null when no section holds the table.
        /// </summary>
        private static string GetHall(Guid tableId)
        {
            return PluginContext.Operations.GetRestaurantSections()
                    .FirstOrDefault(x => x.Tables
                        .Any(t => t.Id == tableId))
                    ?.Name;
        }
    }
}
