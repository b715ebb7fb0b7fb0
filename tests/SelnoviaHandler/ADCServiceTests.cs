/*
 * Exercises ADCBasic, DataConnect, SymdataSector, MemdataSector and ADCTool against the test PLC,
 * checking every returned ADC_ErrorCode and the values passed to callbacks. The static constructor
 * builds one ADCBasic shared by all tests. Connect registers a DataConnect on it, and the symbol
 * and memory calls then go through that connection object. Polling is started and stopped on Adc
 * and reports through events that the test collects as strings. WaitFor retries a condition for
 * about five seconds before asserting it.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using ADCClassLibrary;
using Xunit;

namespace Tests.SelnoviaHandler
{
    /// <summary>
    /// ADCClassLibrary's classes on the simulated PLC, used the way Example1 and Example2 use them. Connection and
    /// sector names are unique per test: the service keeps them for the whole process.
    /// </summary>
    public class ADCServiceTests
    {
        // The service lives as long as this object (its finalizer terminates it).
        private static readonly ADCBasic Adc;
        // The service keeps the polled connection's callbacks: keep them reachable.
        private static DataConnect polled;
        /// <summary>
        /// Like polled, the two sectors sit in static fields, so the objects and the read handlers
        /// attached to them outlive the test method.
        /// </summary>
        private static SymdataSector polledSym;
        private static MemdataSector polledMem;

        /// <summary>
        /// Ensure runs before the ADCBasic is built, so the PLC file and SELNOVIA_PLC are in place
        /// before the library's first call reads them.
        /// </summary>
        static ADCServiceTests()
        {
            TestPlc.Ensure();
            Adc = new ADCBasic();
        }

        private static DataConnect Connect(string name)
        {
            var connect = new DataConnect(name, "127.0.0.1");
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Adc.AddDataConnect(connect));
            return connect;
        }

        /// <summary>
        /// Checks up to 500 times with 10 ms sleeps, about 5 s. A final evaluation is asserted, so
        /// a condition that turns true on the last try still passes and a timeout fails.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++) Thread.Sleep(10);
            Assert.True(condition());
        }

        [Fact]
        public void PollingCallsConnectReadAndDisconnectCallbacks()
        {
            // Each callback appends "connect", "disconnect" or "read" with the name, the result
            // code and, for reads, the total. The assertions below match these exact strings.
            var events = new ConcurrentQueue<string>();
            polled = new DataConnect("PollConn", "127.0.0.1", "root", "PASSWORD") { ScanInterval = 20 };
            polled.ConnectionCompleted += (r, name, p) => events.Enqueue("connect " + name + " " + r);
            polled.DisConnectionCompleted += (r, name, p) => events.Enqueue("disconnect " + name + " " + r);
            polledSym = new SymdataSector("PollSym");
            polledSym.AddSymbol("Application.PLC_PRG.sym1");
            polledSym.AddSymbol("Application.PLC_PRG.sym2");
            polledSym.AddSymbol("Application.PLC_PRG.sym3");
            polledSym.SymdataReadCompleted += (r, name, total, p) => events.Enqueue("read " + name + " " + r + " " + total);
            polledMem = new MemdataSector("PollMem", "%MW0", 10);
            polledMem.MemdataReadCompleted += (r, name, total, p) => events.Enqueue("read " + name + " " + r + " " + total);

            // The calls run in order: version check, then the connection, then both sectors on it,
            // then ShowConnection, and only then StartDataPolling.
            Assert.NotEqual(0u, Adc.GetVersion());
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Adc.AddDataConnect(polled));
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, polled.AddSymdataSector(polledSym));
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, polled.AddMemdataSector(polledMem));
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Adc.ShowConnection());
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Adc.StartDataPolling());
            try
            {
                // A second start while polling runs is refused with ADC_THREAD_RUNNING. A priority
                // cast from 3 is not among those accepted, so it returns ADC_PARAMETER_INVALID.
                Assert.Equal(ADC_ErrorCode.ADC_THREAD_RUNNING, Adc.StartDataPolling());
                Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Adc.SetADCPriority(ADCBasic.ADC_Priority.LOWEST));
                Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, Adc.SetADCPriority((ADCBasic.ADC_Priority)3));
                // INT + REAL + UDINT = 10 bytes per record; the memory sector reports its 10 devices.
                WaitFor(() => events.Count(e => e == "read PollSym 0 10") >= 2 && events.Contains("read PollMem 0 10"));
            }
            finally
            {
                // The finally stops polling even when an assertion fails, so the shared Adc is not
                // left polling while other tests run.
                Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Adc.StopDataPolling());
            }
            // A second stop returns ADC_THREAD_STOP. The first event must be the connect and the
            // last the disconnect, both with result 0, so every read fell between them.
            Assert.Equal(ADC_ErrorCode.ADC_THREAD_STOP, Adc.StopDataPolling());
            Assert.Equal("connect PollConn 0", events.First());
            Assert.Equal("disconnect PollConn 0", events.Last());
        }

        /// <summary>
        /// The u32 value 4242 is converted to bytes and must read back byte for byte. The string is
        /// padded to 81 bytes. Its write callback must already have set written from -1 to 0 when
        /// WriteSymbolValue returns. The read returns all 81 bytes, and the converter turns them
        /// back into the text without the padding.
        /// </summary>
        [Fact]
        public void SymbolWritesReadBackWithAndWithoutCallback()
        {
            var connect = Connect("SymConn");
            ADCTool.Uint32ArrayConvertToByteArray(new uint[] { 4242 }, out byte[] data);
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.WriteSymbolValue("Application.Test.u32", data));
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.ReadSymbolValue("Application.Test.u32", out byte[] back));
            Assert.Equal(data, back);

            int written = -1;
            ADCTool.StringConvertToByteArray("hello PLC", 81, out data);
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.WriteSymbolValue("Application.Test.str", data, (r, p) => written = r));
            Assert.Equal(0, written);
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.ReadSymbolValue("Application.Test.str", out back));
            Assert.Equal(81, back.Length);
            ADCTool.ByteArrayConvertToString(back, out string text);
            Assert.Equal("hello PLC", text);
        }

        /// <summary>
        /// The connection named nowhere is never added to Adc, so every call made through it
        /// returns ADC_OBJECT_NOT_EXIST.
        /// </summary>
        [Fact]
        public void UnknownAndDuplicateNamesAreRefused()
        {
            var connect = Connect("NamesConn");
            var nowhere = new DataConnect("NoSuchConn", "127.0.0.1");
            Assert.Equal(ADC_ErrorCode.ADC_OBJECT_DUPLICATED, Adc.AddDataConnect(new DataConnect("NamesConn", "127.0.0.1")));

            var sector = new SymdataSector("NamesSym");
            sector.AddSymbol("Application.PLC_PRG.sym1");
            Assert.Equal(ADC_ErrorCode.ADC_OBJECT_NOT_EXIST, nowhere.AddSymdataSector(sector));
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.AddSymdataSector(sector));
            Assert.Equal(ADC_ErrorCode.ADC_OBJECT_DUPLICATED, connect.AddSymdataSector(sector));
            // A memory sector that reuses the name of an existing symbol sector is also refused,
            // so the duplicate check covers both sector kinds.
            Assert.Equal(ADC_ErrorCode.ADC_OBJECT_DUPLICATED, connect.AddMemdataSector(new MemdataSector("NamesSym", "%MB0", 1)));
            var twice = new SymdataSector("NamesTwice");
            twice.AddSymbol("Application.PLC_PRG.sym1");
            twice.AddSymbol("Application.PLC_PRG.sym1");
            // A sector that lists the same symbol twice is refused as duplicated, even though its
            // own name is new.
            Assert.Equal(ADC_ErrorCode.ADC_OBJECT_DUPLICATED, connect.AddSymdataSector(twice));
            var unknown = new SymdataSector("NamesUnknown");
            unknown.AddSymbol("Application.PLC_PRG.nosuch");
            Assert.Equal(ADC_ErrorCode.ADC_PLC_SYMBOL_NOT_MATCH, connect.AddSymdataSector(unknown));
            // %MW32768 starts at byte 65536, past the 64 KiB, and a count of 0 is rejected. Both
            // are ADC_PARAMETER_INVALID.
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, connect.AddMemdataSector(new MemdataSector("NamesMem", "%MW32768", 1)));
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, connect.AddMemdataSector(new MemdataSector("NamesMem", "%MW0", 0)));

            // A failed read leaves the out array null.
            Assert.Equal(ADC_ErrorCode.ADC_PLC_SYMBOL_NOT_MATCH, connect.ReadSymbolValue("Application.PLC_PRG.nosuch", out byte[] data));
            Assert.Null(data);
            Assert.Equal(ADC_ErrorCode.ADC_PLC_SYMBOL_NOT_MATCH, connect.WriteSymbolValue("Application.PLC_PRG.nosuch", new byte[4]));
            Assert.Equal(ADC_ErrorCode.ADC_OBJECT_NOT_EXIST, nowhere.ReadSymbolValue("Application.PLC_PRG.sym1", out data));
            Assert.Equal(ADC_ErrorCode.ADC_OBJECT_NOT_EXIST, nowhere.ReadSingleMemoryValue("%MW0", out data));
        }

        /// <summary>
        /// The byte offset is n for %MBn, 2n for %MWn and 4n for %MDn. So %MW100 with count 2
        /// covers bytes 200..203, which is %MB200 with count 4 or the single %MD50.
        /// </summary>
        [Fact]
        public void MemoryRoundTripsByWidthWithRangeAndCountChecks()
        {
            var connect = Connect("MemConn");
            // %MW100 is bytes 200..203 for two words, the same bytes as %MB200..203 and %MD50.
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.WriteMultipleMemoryValue("%MW100", 2, new byte[] { 1, 2, 3, 4 }));
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.ReadMultipleMemoryValue("%MB200", 4, out byte[] data));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, data);
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.ReadSingleMemoryValue("%MD50", out data));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, data);
            int written = -1;
            // %MB201 is the second byte of %MW100. Writing 9 there turns the word's bytes {1,2}
            // into {1,9}. The callback must report 0 before the call returns.
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.WriteSingleMemoryValue("%MB201", new byte[] { 9 }, (r, p) => written = r));
            Assert.Equal(0, written);
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.ReadSingleMemoryValue("%MW100", out data));
            Assert.Equal(new byte[] { 1, 9 }, data);

            // The last double word of the 64 KiB is in range, anything past it is not.
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, connect.ReadSingleMemoryValue("%MD16383", out data));
            // %MD16383 covers bytes 65532..65535. Two double words from there would reach byte
            // 65539, and %MW32768 starts at 65536.
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, connect.ReadMultipleMemoryValue("%MD16383", 2, out data));
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, connect.ReadSingleMemoryValue("%MW32768", out data));
            // A count needing more bytes than given, and an address without a number.
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, connect.WriteMultipleMemoryValue("%MW100", 3, new byte[] { 1, 2, 3, 4 }));
            // Three words need 6 bytes, but only 4 are given. "%MWx" has no number to parse.
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, connect.WriteSingleMemoryValue("%MWx", new byte[] { 1, 2 }));
        }

        /// <summary>
        /// The _Local calls use the same address rules: %MD300 is bytes 1200..1203, which are also
        /// %MW600 with count 2.
        /// </summary>
        [Fact]
        public void LocalMemoryCallsWorkOnThePlcMemory()
        {
            byte[] value = BitConverter.GetBytes(123456);
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Adc.WriteMultipleMemoryValue_Local("%MD300", 1, value));
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Adc.ReadMultipleMemoryValue_Local("%MW600", 2, out byte[] data));
            Assert.Equal(value, data);
            // Writing 7 to %MB1201 replaces value[1] only. Reading %MB1200 through a connection
            // still gives value[0], so the local calls and the connection calls reach the same
            // memory.
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Adc.WriteSingleMemoryValue_Local("%MB1201", new byte[] { 7 }));
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Adc.ReadSingleMemoryValue_Local("%MB1201", out data));
            Assert.Equal(new byte[] { 7 }, data);
            Assert.Equal(ADC_ErrorCode.ADC_SUCCESS, Connect("LocalConn").ReadSingleMemoryValue("%MB1200", out data));
            Assert.Equal(new byte[] { value[0] }, data);

            // Two bytes from %MB65535 would need byte 65536. Two words from %MW0 need 4 bytes, but
            // only 2 are given.
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, Adc.ReadMultipleMemoryValue_Local("%MB65535", 2, out data));
            Assert.Equal(ADC_ErrorCode.ADC_PARAMETER_INVALID, Adc.WriteMultipleMemoryValue_Local("%MW0", 2, new byte[2]));
        }
    }
}
