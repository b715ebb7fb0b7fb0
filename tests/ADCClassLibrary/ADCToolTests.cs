/*
 * Checks ADCTool's conversions between typed arrays and byte arrays and the argument checks of
 * DataConnect and ADCBasic. Every numeric type must come back unchanged after a round trip through
 * bytes. A byte count that is not a multiple of the element size yields one more element, filled
 * with zero bytes. Null or empty input yields null, or an empty string for text. Strings are
 * written with a closing NUL and read up to the first NUL. Bad arguments must give
 * ADC_PARAMETER_INVALID.
 */
using System.Runtime.Serialization;
using ADCClassLibrary;
using Xunit;

namespace Tests.ADCClassLibrary
{
    public class ADCToolTests
    {
        [Fact]
        public void EveryNumericTypeRoundTripsThroughBytes()
        {
            // Each pair converts to bytes and back, using the extremes of each type (65535,
            // uint.MaxValue, long.MinValue) so that no byte is lost or misread.
            ADCTool.Uint16ArrayConvertToByteArray(new ushort[] { 1, 65535 }, out byte[] b);
            ADCTool.ByteArrayConvertToUint16Array(b, out ushort[] u16);
            Assert.Equal(new ushort[] { 1, 65535 }, u16);

            ADCTool.Uint32ArrayConvertToByteArray(new uint[] { 1000, uint.MaxValue }, out b);
            ADCTool.ByteArrayConvertToUint32Array(b, out uint[] u32);
            Assert.Equal(new uint[] { 1000, uint.MaxValue }, u32);

            ADCTool.Uint64ArrayConvertToByteArray(new ulong[] { ulong.MaxValue }, out b);
            ADCTool.ByteArrayConvertToUint64Array(b, out ulong[] u64);
            Assert.Equal(new ulong[] { ulong.MaxValue }, u64);

            ADCTool.SbyteArrayConvertToByteArray(new sbyte[] { -1, 127 }, out b);
            // Signed bytes map by two's complement: -1 becomes 255, and 127 stays 127.
            Assert.Equal(new byte[] { 255, 127 }, b);
            ADCTool.ByteArrayConvertToSbyteArray(b, out sbyte[] s8);
            Assert.Equal(new sbyte[] { -1, 127 }, s8);

            ADCTool.Int16ArrayConvertToByteArray(new short[] { -2 }, out b);
            ADCTool.ByteArrayConvertToInt16Array(b, out short[] i16);
            Assert.Equal(new short[] { -2 }, i16);

            ADCTool.Int32ArrayConvertToByteArray(new int[] { -3, 7 }, out b);
            ADCTool.ByteArrayConvertToInt32Array(b, out int[] i32);
            Assert.Equal(new int[] { -3, 7 }, i32);

            ADCTool.Int64ArrayConvertToByteArray(new long[] { long.MinValue }, out b);
            ADCTool.ByteArrayConvertToInt64Array(b, out long[] i64);
            Assert.Equal(new long[] { long.MinValue }, i64);

            ADCTool.FloatArrayConvertToByteArray(new float[] { 1.5f }, out b);
            ADCTool.ByteArrayConvertToFloatArray(b, out float[] f);
            Assert.Equal(new float[] { 1.5f }, f);

            ADCTool.DoubleArrayConvertToByteArray(new double[] { -0.25 }, out b);
            ADCTool.ByteArrayConvertToDoubleArray(b, out double[] d);
            Assert.Equal(new double[] { -0.25 }, d);
        }

        [Fact]
        public void PartialLastElementIsZeroPadded()
        {
            // Five bytes give three ushorts: {1,0}→1 and {2,0}→2, which shows little-endian order,
            // and the lone 3 gets a zero high byte, giving 3.
            ADCTool.ByteArrayConvertToUint16Array(new byte[] { 1, 0, 2, 0, 3 }, out ushort[] u16);
            Assert.Equal(new ushort[] { 1, 2, 3 }, u16);
            // Six 0xFF bytes give two ints: the first four are -1, and the last two plus two zero
            // bytes make 0x0000FFFF = 65535.
            ADCTool.ByteArrayConvertToInt32Array(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, out int[] i32);
            Assert.Equal(new int[] { -1, 0xFFFF }, i32);
            // One byte is enough for a whole ulong: 5 followed by seven zero bytes reads as 5.
            ADCTool.ByteArrayConvertToUint64Array(new byte[] { 5 }, out ulong[] u64);
            Assert.Equal(new ulong[] { 5 }, u64);
        }

        [Fact]
        public void NullOrEmptyInputGivesNullOrEmptyText()
        {
            // Null input yields null, and so does an empty array in either direction; no empty
            // array is produced.
            ADCTool.ByteArrayConvertToUint32Array(null, out uint[] u32);
            Assert.Null(u32);
            ADCTool.ByteArrayConvertToDoubleArray(new byte[0], out double[] d);
            Assert.Null(d);
            ADCTool.Int16ArrayConvertToByteArray(new short[0], out byte[] b);
            Assert.Null(b);
            // Text is the exception: null bytes give "" rather than null.
            ADCTool.ByteArrayConvertToString(null, out string s);
            Assert.Equal("", s);
        }

        [Fact]
        public void StringsAreNulTerminatedPaddedAndCutAtNul()
        {
            // "AB" is written as its two bytes plus a closing 0, so three bytes.
            ADCTool.StringConvertToByteArray("AB", out byte[] b);
            Assert.Equal(new byte[] { 0x41, 0x42, 0 }, b);
            // A length larger than the text pads the result to that length; a smaller one (2 for
            // "ABCDEF") does not cut it: six bytes plus the NUL make 7.
            ADCTool.StringConvertToByteArray("AB", 8, out b);
            Assert.Equal(8, b.Length);
            ADCTool.StringConvertToByteArray("ABCDEF", 2, out b);
            Assert.Equal(7, b.Length);
            // Reading stops at the first NUL, so the 0x43 after it is dropped.
            ADCTool.ByteArrayConvertToString(new byte[] { 0x41, 0x42, 0, 0x43 }, out string s);
            Assert.Equal("AB", s);
        }
    }

    public class ParameterChecksTests
    {
        [Fact]
        public void SymbolWriteRefusesNullOrEmptyData()
        {
            var connect = new DataConnect("NoNative", "127.0.0.1");
            // Both null data and an empty array (here with a null third argument) are refused.
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, connect.WriteSymbolValue("Application.PLC_PRG.sym1", null));
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, connect.WriteSymbolValue("Application.PLC_PRG.sym1", new byte[0], null));
        }

        [Fact]
        public void MemoryReadsRefuseUnknownPrefixAndCountBelowOne()
        {
            var connect = new DataConnect("NoNative", "127.0.0.1");
            // The prefix is case-sensitive: "%mw0" is refused, and the out array is left null.
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, connect.ReadMultipleMemoryValue("%mw0", 1, out byte[] data));
            Assert.Null(data);
            // A count of 0 is refused even with a valid prefix.
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, connect.ReadMultipleMemoryValue("%MW0", 0, out data));

            // Checked before the service is used: no constructor (ADC_Initialize), no finalizer.
            var adc = (ADCBasic)FormatterServices.GetUninitializedObject(typeof(ADCBasic));
            // GetUninitializedObject skips the constructor.
            System.GC.SuppressFinalize(adc);
            // The local read applies the same checks: the "%MQ0" prefix is refused with count 2,
            // and a count of -1 is refused for "%MD0".
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, adc.ReadMultipleMemoryValue_Local("%MQ0", 2, out data));
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, adc.ReadMultipleMemoryValue_Local("%MD0", -1, out data));
        }
    }
}
