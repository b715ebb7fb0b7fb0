/*
 * Carries a symbol's PLC name, symbol name, type, value and time as strings, which Newtonsoft.Json
 * writes under the short keys PLC, Sym, Type, Value and Time, leaving out any that are null.
 */
using System;
using Newtonsoft.Json;

namespace TelleTra
{
    public class SymPayloadObject
    {
        [JsonProperty("PLC", NullValueHandling = NullValueHandling.Ignore)]
        public string PLCName { get; set; }

        [JsonProperty("Sym", NullValueHandling = NullValueHandling.Ignore)]
        public string SymName { get; set; }

        [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
        public string SymType { get; set; }

        [JsonProperty("Value", NullValueHandling = NullValueHandling.Ignore)]
        public string SymValue { get; set; }

        /// <summary>
        /// Time is a plain string, so serialization applies no date format and does not check it.
        /// </summary>
        [JsonProperty("Time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time { get; set; }
    }
}
