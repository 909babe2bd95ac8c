/*
 * Describes one selectable table, mapped to JSON by the names in its attributes and drawn as a
 * button by MessageBoxView.
 */
using System;
using Newtonsoft.Json;

namespace SubPlugin.Api.Http.Table
{
    public class WindowTableDto
    {
        [JsonProperty("hall")]
        public string Hall { get; set; }

        [JsonProperty("number")]
        public int Number { get; set; }

        [JsonProperty("id")]
        public Guid Id { get; set; }
    }
}
