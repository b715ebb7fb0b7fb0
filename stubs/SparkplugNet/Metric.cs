// Stand-in for Metric and DataType of the SparkplugNet package (Sparkplug B), used by MiteZo: a
// named, typed value; DataType holds the Sparkplug B data type numbers. The value is read from the
// member that MiteZo uses for the type and is written to / read from the stand-in's JSON payload.
using Newtonsoft.Json.Linq;

namespace SparkplugNet.VersionB.Data
{
    public enum DataType
    {
        Int8 = 1, Int16 = 2, Int32 = 3, Int64 = 4, UInt8 = 5, UInt16 = 6, UInt32 = 7, UInt64 = 8,
        Float = 9, Double = 10, Boolean = 11, String = 12
    }

    public class Metric
    {
        public string Name { get; set; }
        public uint DataType { get; set; }
        public uint IntValue { get; set; }
        public ulong LongValue { get; set; }
        public float FloatValue { get; set; }
        public double DoubleValue { get; set; }
        public bool BooleanValue { get; set; }
        public string StringValue { get; set; }

        /// <summary>
        /// Int8..Int32, UInt8 and UInt16 live in IntValue, Int64, UInt32 and UInt64 in LongValue; signed
        /// types are written with their sign, so an Int16 IntValue of 0xFFFFFFFF is -1.
        /// </summary>
        internal JToken Value
        {
            get
            {
                switch ((Data.DataType)DataType)
                {
                    case Data.DataType.Int8: return new JValue((sbyte)IntValue);
                    case Data.DataType.Int16: return new JValue((short)IntValue);
                    case Data.DataType.Int32: return new JValue((int)IntValue);
                    case Data.DataType.UInt8: case Data.DataType.UInt16: return new JValue((long)IntValue);
                    case Data.DataType.Int64: return new JValue((long)LongValue);
                    case Data.DataType.UInt32: case Data.DataType.UInt64: return new JValue(LongValue);
                    case Data.DataType.Float: return new JValue(FloatValue);
                    case Data.DataType.Double: return new JValue(DoubleValue);
                    case Data.DataType.Boolean: return new JValue(BooleanValue);
                    default: return new JValue(StringValue);
                }
            }
            set
            {
                switch ((Data.DataType)DataType)
                {
                    case Data.DataType.Int8: case Data.DataType.Int16: case Data.DataType.Int32:
                    case Data.DataType.UInt8: case Data.DataType.UInt16:
                        IntValue = unchecked((uint)(long)value); break;
                    case Data.DataType.Int64: LongValue = unchecked((ulong)(long)value); break;
                    case Data.DataType.UInt32: case Data.DataType.UInt64: LongValue = (ulong)value; break;
                    case Data.DataType.Float: FloatValue = (float)value; break;
                    case Data.DataType.Double: DoubleValue = (double)value; break;
                    case Data.DataType.Boolean: BooleanValue = (bool)value; break;
                    default: StringValue = (string)value; break;
                }
            }
        }
    }
}
