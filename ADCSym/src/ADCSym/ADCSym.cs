/*
 * Builds a fixed tree of symbol path strings for one connection named Connect1, then registers
 * that connection and a sector holding three of those symbols on a caller-supplied ADCBasic. It
 * also attaches console-logging handlers for connect, disconnect and sector-read completion.
 * AddSymbols depends on InitSymbols running first, because the symbol fields stay null until then.
 */
using System;
using ADCClassLibrary;

namespace ADCSym
{
    class  ADCSym
    {
        //-------------------------------------
        //DataConnect
        public static ADCClassLibrary.DataConnect DataConnect = null;
        //-------------------------------------
        //Event
        public static OnConnectCompletedEvent ConnectionCompleted = ConnectionCompleted_;        
        /// <summary>
        /// These fields start out pointing at the private logging methods below. AddSymbols
        /// subscribes whatever they hold when it runs, so reassigning them before that call changes
        /// which handlers get attached.
        /// </summary>
        public static OnDisconnectCompletedEvent DisConnectionCompleted = DisConnectionCompleted_;         
        public static OnSymdataReadCompletedEvent SymdataReadCompleted = SymdataReadCompleted_;         
        //-------------------------------------
        //Symbol Objects
        public class PLC_PRG_
        {
            /// <summary>
            /// Null until InitSymbols runs.
            /// </summary>
            public string sym1 = null;
            public string sym2 = null;
            public string sym3 = null;
        }
        public class Application_
        {
            public PLC_PRG_ PLC_PRG = new PLC_PRG_() ;
        };
        public class Connect1_
        {
            public Application_ Application = new Application_();
        };        
        /// <summary>
        /// Nesting mirrors the path, so Connect1.Application.PLC_PRG.sym1 holds the string
        /// "Application.PLC_PRG.sym1", which omits the connection name.
        /// </summary>
        public static Connect1_ Connect1 = new Connect1_();
        public static void InitSymbols()
        {
            Connect1.Application.PLC_PRG.sym1 = "Application.PLC_PRG.sym1";
            Connect1.Application.PLC_PRG.sym2 = "Application.PLC_PRG.sym2";
            Connect1.Application.PLC_PRG.sym3 = "Application.PLC_PRG.sym3";
        }
        //-------------------------------------
        //AddSymbols and add response method
        public static void AddSymbols(ADCClassLibrary.ADCBasic obj) 
        {
            // Without this call, AddSymbol below would receive three null strings.
            InitSymbols();
            // A repeat call overwrites the static DataConnect, and the earlier instance stays
            // registered on whichever object it was added to.
            DataConnect = new ADCClassLibrary.DataConnect("Connect1", "192.168.11.80", "a", "a");
            DataConnect.ConnectionCompleted += ConnectionCompleted;
            DataConnect.DisConnectionCompleted += DisConnectionCompleted;
            obj.AddDataConnect(DataConnect);

            ADCClassLibrary.SymdataSector Sector = new ADCClassLibrary.SymdataSector("SymSec");
            Sector.AddSymbol(Connect1.Application.PLC_PRG.sym1);
            Sector.AddSymbol(Connect1.Application.PLC_PRG.sym2);
            Sector.AddSymbol(Connect1.Application.PLC_PRG.sym3);
            Sector.SymdataReadCompleted += SymdataReadCompleted;
            // The sector is attached only after its symbols and read handler are in place.
            DataConnect.AddSymdataSector(Sector);
        }
        /// <summary>
        /// Prints the raw result code without interpreting it, and i_Param is not used.
        /// </summary>
        private static void ConnectionCompleted_(Int32 i_lResult, string i_szConnectionName, IntPtr i_Param)
        {
            Console.WriteLine("Connect to " + i_szConnectionName + " result = " + i_lResult );
        }
        private static void DisConnectionCompleted_(Int32 i_lResult, string i_szConnectionName, IntPtr i_Param)
        {
            Console.WriteLine("Disconnect from " + i_szConnectionName + " result = " + i_lResult );
        }
        private static void SymdataReadCompleted_(Int32 i_lResult, string i_szSectorName, Int32 i_iTotal, IntPtr i_Param)
        {
            Console.WriteLine("Read " + i_szSectorName + " result = " + i_lResult + " count = " + i_iTotal);
        }
    }
}
