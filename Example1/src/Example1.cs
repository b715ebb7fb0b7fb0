/*
 * Connects to a PLC through a DataConnect and registers a symbol sector and a memory sector for
 * cyclic reading, then polls until Escape is pressed. After each successful read of a sector, its
 * callback reads one value again, and if the first element equals 1000 it writes back 1100 for
 * sym3 or 1200 for %MW0. Write results are reported by separate callbacks. The callbacks reach the
 * connection only through the static Connect1, so Main must assign it before polling starts.
 */
using System;
using ADCClassLibrary;

namespace Example1
{
    class Example1
    {
        /// <summary>
        /// Shared by Main and the read callbacks. It stays null until Main assigns it, so a
        /// callback fired before that would throw.
        /// </summary>
        public static DataConnect Connect1;
        /// <summary>
        /// Keeping each delegate in a static field keeps it reachable for the whole run.
        /// </summary>
        public static OnConnectCompletedEvent ConnectionCompleted = new OnConnectCompletedEvent(ConnectionCompleted_);
        private static void ConnectionCompleted_(int i_lResult, string i_szConnectionName, IntPtr i_Param)
        {
            Console.WriteLine("Connect to " + i_szConnectionName + " result = " + i_lResult.ToString());
        }

        public static OnDisconnectCompletedEvent DisConnectionCompleted = new OnDisconnectCompletedEvent(DisConnectionCompleted_);
        private static void DisConnectionCompleted_(int i_lResult, string i_szConnectionName, IntPtr i_Param)
        {
            Console.WriteLine("Disconnect from " + i_szConnectionName + " result = " + i_lResult.ToString());
        }

        public static OnSymdataReadCompletedEvent SymdataReadCompleted = new OnSymdataReadCompletedEvent(SymdataReadCompleted_);
        private static void SymdataReadCompleted_(int i_lResult, string i_szSectorName, int i_iTotal, IntPtr i_Param)
        {
            Console.WriteLine("Read " + i_szSectorName + " result = " + i_lResult.ToString() + " count=" + i_iTotal.ToString());
            byte[] Value = null;
            ADC_ErrorCode Retcode;
            UInt32[] Value1 = null;
            // Only a zero result counts as a successful sector read. Any other result is only
            // printed, and nothing is read or written.
            if (i_lResult == 0)
            {
                Retcode = Connect1.ReadSymbolValue("Application.PLC_PRG.sym3", out Value);
                if (Retcode == ADC_ErrorCode.ADC_SUCCESS)
                {
                    ADCTool.ByteArrayConvertToUint32Array(Value, out Value1);
                    // Value1[0] is the first UInt32 decoded from the bytes. For example, 1000
                    // becomes 1100 and is written back, so the next cycle sees 1100 and skips the
                    // write until the value returns to 1000.
                    if (Value1[0] == 1000)
                    {
                        Value1[0] = 1100;
                        ADCTool.Uint32ArrayConvertToByteArray(Value1, out Value);
                        // The write completes asynchronously and reports through
                        // SymdataWriteCompleted_. The returned error code is discarded.
                        Connect1.WriteSymbolValue("Application.PLC_PRG.sym3", Value, SymdataWriteCompleted);
                    }
                }
            }
        }

        public static OnMemdataReadCompletedEvent MemdataReadCompleted = new OnMemdataReadCompletedEvent(MemdataReadCompleted_);
        public static void MemdataReadCompleted_(int i_lResult, string i_szSectorName, int i_iTotal, IntPtr i_Param)
        {
            Console.WriteLine("Read " + i_szSectorName + " result = " + i_lResult.ToString() + " count=" + i_iTotal.ToString());
            byte[] Value = null;
            ADC_ErrorCode Retcode;
            ushort[] Value1 = null;
            if (i_lResult == 0)
            {
                Retcode = Connect1.ReadSingleMemoryValue("%MW0", out Value);
                if (Retcode == ADC_ErrorCode.ADC_SUCCESS)
                {
                    // Same pattern as the symbol callback, but with 16-bit words. A first word of
                    // 1000 is replaced by 1200 and written back to %MW0.
                    ADCTool.ByteArrayConvertToUint16Array(Value, out Value1);
                    if (Value1[0] == 1000)
                    {
                        Value1[0] = 1200;
                        ADCTool.Uint16ArrayConvertToByteArray(Value1, out Value);
                        Connect1.WriteSingleMemoryValue("%MW0", Value, MemdataWriteCompleted);
                    }
                }
            }
        }

        public static OnSymdataWriteCompletedEvent SymdataWriteCompleted = new OnSymdataWriteCompletedEvent(SymdataWriteCompleted_);
        public static void SymdataWriteCompleted_(int i_lResult, IntPtr i_Param)
        {
            Console.WriteLine("Write symdata result = " + i_lResult.ToString());
        }

        public static OnMemdataWriteCompletedEvent MemdataWriteCompleted = new OnMemdataWriteCompletedEvent(MemdataWriteCompleted_);
        public static void MemdataWriteCompleted_(int i_lResult, IntPtr i_Param)
        {
            Console.WriteLine("Write memdata result = " + i_lResult.ToString());
        }

        static void Main(string[] args)
        {
            try
            {
                ADCBasic theADC = new ADCBasic();
                //create a data connect object
                Connect1 = new DataConnect("Connect1", "192.168.11.80", "root", "PASSWORD");// change it to your Plc IP address
                // The handlers are attached before the connection is handed to theADC, so they are
                // in place for its first connect attempt.
                Connect1.ConnectionCompleted += ConnectionCompleted;
                Connect1.DisConnectionCompleted += DisConnectionCompleted;
                // These settings are made before AddDataConnect.
                Connect1.ScanInterval = 1000;
                Connect1.ConnectTimeout = 3000;
                Connect1.TransactTimeout = 1000;

                //the AddDataConnect function weill be successful during the Active ADC
                if (theADC.AddDataConnect(Connect1) == ADC_ErrorCode.ADC_SUCCESS)
                {
                    //create a symdata sector to get some symdata values
                    SymdataSector SymdataSector1 = new SymdataSector("SymSec");
                    SymdataSector1.AddSymbol("Application.PLC_PRG.sym1");
                    SymdataSector1.AddSymbol("Application.PLC_PRG.sym2");
                    // sym3 is the symbol that SymdataReadCompleted_ checks and may rewrite.
                    SymdataSector1.AddSymbol("Application.PLC_PRG.sym3");
                    // Fires after each read cycle of this sector and drives the read-check-write
                    // step above.
                    SymdataSector1.SymdataReadCompleted += SymdataReadCompleted;
                    Connect1.AddSymdataSector(SymdataSector1);

                    //create a memdata sector to get some memdata values
                    MemdataSector MemdataSector1 = new MemdataSector("MemSec", "%MW0", 10);
                    MemdataSector1.MemdataReadCompleted += MemdataReadCompleted;
                    Connect1.AddMemdataSector(MemdataSector1);

                    //Show each Datanode and Datasector
                    theADC.ShowConnection();

                    //the StartDataPolling function will be successful if the PLC is running
                    if (theADC.StartDataPolling() == ADC_ErrorCode.ADC_SUCCESS)
                    {
                        // The priority is lowered only after polling has started successfully.
                        theADC.SetADCPriority(ADCBasic.ADC_Priority.LOWEST);
                        Console.WriteLine("ADC start polling data...");
                        Console.WriteLine("Press <ESC> to stop...");
                        ConsoleKeyInfo cki;
                        // Blocks the main thread on key presses. Meanwhile all data work happens
                        // in the callbacks.
                        do
                        {
                            cki = Console.ReadKey();
                        }
                        while (cki.Key != ConsoleKey.Escape);

                        theADC.StopDataPolling();
                        // Keeps the console open after polling stops.
                        Console.ReadKey();
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception during setup or polling ends the program after it is printed.
                Console.WriteLine(ex.ToString());
                Console.ReadKey();
            }
        }

    }



}
