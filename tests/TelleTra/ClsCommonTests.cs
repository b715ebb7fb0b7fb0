/*
 * Tests the static helpers of TelleTra's ClsCommon with PlcLibrary's PlcTypeClass codes. They
 * cover raw-data buffers by type, text-to-bits conversion, IP checking, type-name mappings, the
 * natural-order Compare and CustomTopicItem.Clone. ReadAs chains the three raw-data helpers the
 * way a value passes through them: allocate a buffer for the type, copy the source bytes into it,
 * then print it.
 */
using System.Collections.Generic;
using System.Text;
using TelleTra;
using Xunit;
using static AltaDor.PlcLibrary;
using static TelleTra.ClsCommon;

namespace Tests.TelleTra
{
    public class ClsCommonTests
    {
        /// <summary>
        /// The allocated buffer has the type's width, so eight 0xFF bytes print as the all-ones
        /// value of that width. For example, SINT gives -1, WORD gives 65535 and UDINT gives
        /// 4294967295.
        /// </summary>
        static string ReadAs(PlcTypeClass type, params byte[] src)
        {
            allocRawDataByType((uint)type, out byte[] raw);
            getRawDataByType(src, raw, (uint)type);
            return changeFormatToString(raw, (uint)type);
        }

        [Fact]
        public void RawDataIsSizedCopiedAndPrintedByTypeFamily()
        {
            // TIME gets a zero-length buffer, and below it prints as "".
            var sizes = new Dictionary<PlcTypeClass, int> { { PlcTypeClass.DATATYPE_BOOL, 1 }, { PlcTypeClass.DATATYPE_INT, 2 },
                { PlcTypeClass.DATATYPE_REAL, 4 }, { PlcTypeClass.DATATYPE_LINT, 8 }, { PlcTypeClass.DATATYPE_STRING, 256 }, { PlcTypeClass.DATATYPE_TIME, 0 } };
            foreach (var kv in sizes)
            {
                allocRawDataByType((uint)kv.Key, out byte[] raw);
                Assert.Equal(kv.Value, raw.Length);
            }

            byte[] ff = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            Assert.Equal("255", ReadAs(PlcTypeClass.DATATYPE_BOOL, ff));
            Assert.Equal("-1", ReadAs(PlcTypeClass.DATATYPE_SINT, ff));
            Assert.Equal("65535", ReadAs(PlcTypeClass.DATATYPE_WORD, ff));
            Assert.Equal("-1", ReadAs(PlcTypeClass.DATATYPE_INT, ff));
            Assert.Equal("4294967295", ReadAs(PlcTypeClass.DATATYPE_UDINT, ff));
            Assert.Equal("-1", ReadAs(PlcTypeClass.DATATYPE_DINT, ff));
            Assert.Equal("18446744073709551615", ReadAs(PlcTypeClass.DATATYPE_ULINT, ff));
            Assert.Equal("-1", ReadAs(PlcTypeClass.DATATYPE_LINT, ff));
            // 16777215 has eight significant digits, so it prints in full only when the format
            // keeps more than seven.
            Assert.Equal("16777215", ReadAs(PlcTypeClass.DATATYPE_REAL, System.BitConverter.GetBytes(16777215f)));   // G10, not G7
            Assert.Equal("2.5", ReadAs(PlcTypeClass.DATATYPE_LREAL, System.BitConverter.GetBytes(2.5)));

            byte[] text = new byte[256];
            Encoding.UTF8.GetBytes("abc\0def").CopyTo(text, 0);
            // The string stops at the first NUL, so "abc\0def" prints as "abc".
            Assert.Equal("abc", ReadAs(PlcTypeClass.DATATYPE_STRING, text));
            Assert.Equal("", ReadAs(PlcTypeClass.DATATYPE_TIME, ff));
            Assert.Equal("", changeFormatToString(null, (uint)PlcTypeClass.DATATYPE_INT));

            // A short destination is left as it is; a null source too.
            byte[] shortDst = { 7 };
            getRawDataByType(ff, shortDst, (uint)PlcTypeClass.DATATYPE_INT);
            getRawDataByType(null, shortDst, (uint)PlcTypeClass.DATATYPE_BOOL);
            Assert.Equal(new byte[] { 7 }, shortDst);
        }

        [Fact]
        public void ChangeFormatToUintReinterpretsBitsAndGivesZeroOnFailure()
        {
            // The text is parsed in the type's own range, and its bits are returned as an unsigned
            // value of that width. So "-1" gives 255 for SINT, 65535 for INT and 0xFFFFFFFF for
            // DINT. "1" as REAL gives the IEEE 754 bits 0x3F800000.
            Assert.Equal(255u, changeFormatToUint("-1", (uint)PlcTypeClass.DATATYPE_SINT));
            Assert.Equal(65535u, changeFormatToUint("-1", (uint)PlcTypeClass.DATATYPE_INT));
            Assert.Equal(uint.MaxValue, changeFormatToUint("-1", (uint)PlcTypeClass.DATATYPE_DINT));
            Assert.Equal(1000u, changeFormatToUint("1000", (uint)PlcTypeClass.DATATYPE_WORD));
            Assert.Equal(0x3F800000u, changeFormatToUint("1", (uint)PlcTypeClass.DATATYPE_REAL));
            // Failures return 0: 200 is outside SINT's -128..127, "abc" and null do not parse, and
            // the 64-bit LINT gives 0 even for 5.
            Assert.Equal(0u, changeFormatToUint("200", (uint)PlcTypeClass.DATATYPE_SINT));
            Assert.Equal(0u, changeFormatToUint("abc", (uint)PlcTypeClass.DATATYPE_UDINT));
            Assert.Equal(0u, changeFormatToUint(null, (uint)PlcTypeClass.DATATYPE_INT));
            Assert.Equal(0u, changeFormatToUint("5", (uint)PlcTypeClass.DATATYPE_LINT));
        }

        [Fact]
        public void NamesAddressesAndTypeMappings()
        {
            // Only a full four-part dotted address is returned as given. The short form "127.1"
            // and a host name both give "".
            Assert.Equal("127.0.0.1", GetValidatedIP("127.0.0.1"));
            Assert.Equal("", GetValidatedIP("127.1"));
            Assert.Equal("", GetValidatedIP("plc.local"));

            Assert.Equal("DINT", typeIDToString((uint)PlcTypeClass.DATATYPE_DINT));
            Assert.Equal("STRING", typeIDToString((uint)PlcTypeClass.DATATYPE_STRING));
            // An unknown type id is printed as its number. A type without a Sparkplug name, such
            // as TIME, maps to "".
            Assert.Equal("99", typeIDToString(99));

            Assert.Equal("Boolean", changeType_CodesysToSparkplug(PlcTypeClass.DATATYPE_BOOL));
            Assert.Equal("UInt8", changeType_CodesysToSparkplug(PlcTypeClass.DATATYPE_BYTE));
            Assert.Equal("Int16", changeType_CodesysToSparkplug(PlcTypeClass.DATATYPE_INT));
            Assert.Equal("UInt64", changeType_CodesysToSparkplug(PlcTypeClass.DATATYPE_LWORD));
            Assert.Equal("Float", changeType_CodesysToSparkplug(PlcTypeClass.DATATYPE_REAL));
            Assert.Equal("Double", changeType_CodesysToSparkplug(PlcTypeClass.DATATYPE_LREAL));
            Assert.Equal("String", changeType_CodesysToSparkplug(PlcTypeClass.DATATYPE_STRING));
            Assert.Equal("", changeType_CodesysToSparkplug(PlcTypeClass.DATATYPE_TIME));
        }

        [Fact]
        public void CompareSortsNumbersByValue()
        {
            // Digit runs are compared by value, not by text, so Var9 sorts before Var10. Leading
            // zeros do not count, so "a01" equals "a1". A name that is a prefix of another sorts
            // first.
            var names = new List<string> { "Var10", "B2", "Var9", "Var15", "A1", "Var12" };
            names.Sort(Compare);
            Assert.Equal(new[] { "A1", "B2", "Var9", "Var10", "Var12", "Var15" }, names);
            Assert.Equal(0, Compare("a01", "a1"));
            Assert.True(Compare("Var", "Var1") < 0);
            // Equal numbers go on to the text after them.
            Assert.True(Compare("Var1a", "Var1b") < 0);
            Assert.True(Compare("Var1b", "Var1a") > 0);
        }

        [Fact]
        public void CustomTopicItemCloneCopiesSymbolsConfigurationOnly()
        {
            // The clone gets a new list and new PubSubItems. The symbol's name and isPub are
            // copied, but sTopic and rawData are not. Clearing the clone's list leaves the
            // original's one item, and a null Syms stays null.
            var sym = new PubSubItem { sPLCName = "PLC1", sSymbolName = "App.Prog.a", sValueType = "INT", isPub = true, sTopic = "/t", rawData = new byte[2] };
            var item = new CustomTopicItem { sTopic = "/t", sPayload = "p", Syms = new List<PubSubItem> { sym } };
            var clone = item.Clone();

            Assert.Equal("/t", clone.sTopic);
            Assert.NotSame(item.Syms, clone.Syms);
            Assert.NotSame(sym, clone.Syms[0]);
            Assert.Equal("App.Prog.a", clone.Syms[0].sSymbolName);
            Assert.True(clone.Syms[0].isPub);
            Assert.Null(clone.Syms[0].sTopic);
            Assert.Null(clone.Syms[0].rawData);
            clone.Syms.Clear();
            Assert.Single(item.Syms);
            Assert.Null(new CustomTopicItem().Clone().Syms);
        }
    }
}
