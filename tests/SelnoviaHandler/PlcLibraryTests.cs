using System;
using System.Linq;
using System.Text;
using AltaDor;
using Xunit;
using static AltaDor.PlcLibrary;

namespace Tests.SelnoviaHandler
{
    /// <summary>The PlcLibrary calls that TelleTra makes, on the simulated PLC.</summary>
    public class PlcLibraryTests
    {
        private const uint OK = (uint)PLC_RESULT.OK;

        public PlcLibraryTests()
        {
            TestPlc.Ensure();
        }

        [Fact]
        public void ConnectListsSymbolsAndDisconnects()
        {
            uint[] handles = { HandlerInit("PLC1"), HandlerInit_User("PLC1", "u", "p"), HandlerInitByIP("127.0.0.1"), HandlerInitByIP_User("127.0.0.1", "u", "p") };
            Assert.Equal(4, handles.Where(h => h != 0).Distinct().Count());
            uint handle = handles[2], count = 0;
            var list = new PlcSymbolDescStruct[100];
            Assert.Equal((int)PLC_HANDLER_STATE.STATE_PLC_NOT_CONNECTED, HandlerGetState(handle));
            Assert.Equal((uint)PLC_RESULT.PLC_NOT_CONNECTED, SelnoviaHandlerGetAllItems(handle, (uint)list.Length, list, ref count));

            Assert.Equal(OK, HandlerConnect(handle, 1000));
            Assert.Equal((int)PLC_HANDLER_STATE.STATE_RUNNING, HandlerGetState(handle));
            Assert.Equal(OK, SelnoviaHandlerGetAllItems(handle, (uint)list.Length, list, ref count));
            var sym3 = list.Take((int)count).Single(s => s.pszName == "Application.PLC_PRG.sym3");
            Assert.Equal((uint)PlcTypeClass.DATATYPE_UDINT, sym3.ulTypeId);
            Assert.Equal("UDINT", sym3.pszType);
            Assert.Equal(4u, sym3.ulSize);
            Assert.Equal(81u, list.Take((int)count).Single(s => s.pszName == "Application.Test.str").ulSize);
            Assert.Equal(OK, SelnoviaHandlerGetAllItems(handle, 2, list, ref count));
            Assert.Equal(2u, count);

            Assert.Equal(OK, HandlerDisconnect(handle));
            Assert.Equal((int)PLC_HANDLER_STATE.STATE_PLC_NOT_CONNECTED, HandlerGetState(handle));
            Assert.Equal((int)PLC_HANDLER_STATE.STATE_TERMINATE, HandlerGetState(0));
        }

        [Fact]
        public void WrittenValuesComeBackThroughTheCyclicList()
        {
            uint handle = HandlerInit("PLC1"), count = 0;
            Assert.Equal(OK, HandlerConnect(handle, 1000));
            string[] names = { "Application.Test.u32", "Application.Test.lreal", "Application.Test.str" };
            IntPtr list = SelnoviaPLCHandlerCycDefineVarList(handle, names, 3, 100, 0, 0);
            Assert.NotEqual(IntPtr.Zero, list);

            // One word for the UDINT, then two for the LREAL; the text is cut to the STRING's 80 characters.
            byte[] lreal = BitConverter.GetBytes(-2.25);
            uint[] words = { 99, BitConverter.ToUInt32(lreal, 0), BitConverter.ToUInt32(lreal, 4) };
            Assert.Equal(OK, SelnoviaHandlerSyncWriteVarsToPlc(handle, new[] { names[0], names[1] }, 2, words, new uint[] { 4, 8 }));
            Assert.Equal(OK, SelnoviaHandlerSyncWriteVarToPlc2(handle, names[2], new string('x', 100), 81));
            var values = new PlcVarValueStruct[3];
            Assert.Equal(OK, SelnoviaPLCHandlerCycReadVars(handle, list, new uint[] { 4, 8, 81 }, values, ref count));
            Assert.Equal(3u, count);
            Assert.Equal(1, values[0].bQuality);
            Assert.Equal(99u, BitConverter.ToUInt32(values[0].byData, 0));
            Assert.Equal(-2.25, BitConverter.ToDouble(values[1].byData, 0));
            Assert.Equal(new string('x', 80), Encoding.ASCII.GetString(values[2].byData, 0, 81).TrimEnd('\0'));
            Assert.Equal(OK, SelnoviaPLCHandlerCycDeleteVarList(handle, list));

            string[] unknown = { "Application.Test.nosuch" };
            Assert.Equal((uint)PLC_RESULT.INVALID_SYMBOL, SelnoviaHandlerSyncWriteVarsToPlc(handle, unknown, 1, new uint[] { 1 }, new uint[] { 4 }));
            list = SelnoviaPLCHandlerCycDefineVarList(handle, unknown, 1, 100, 0, 0);
            Assert.Equal((uint)PLC_RESULT.INVALID_SYMBOL, SelnoviaPLCHandlerCycReadVars(handle, list, new uint[] { 4 }, values, ref count));
            SelnoviaPLCHandlerCycDeleteVarList(handle, list);
            Assert.Equal(OK, HandlerDisconnect(handle));
            Assert.Equal((uint)PLC_RESULT.PLC_NOT_CONNECTED, SelnoviaHandlerSyncWriteVarToPlc2(handle, names[2], "x", 81));
        }
    }
}
