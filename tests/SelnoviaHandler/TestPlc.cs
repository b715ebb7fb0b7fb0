using System;
using System.IO;

namespace Tests.SelnoviaHandler
{
    /// <summary>
    /// The simulated PLC of the SelnoviaHandler stand-in, one per test process: call Ensure() before
    /// any native call (e.g. in each test class's constructor). The first call writes Symbols to
    /// TestPlc.txt beside the test assembly and points SELNOVIA_PLC at it; the library reads that file
    /// on its first call.
    /// </summary>
    public static class TestPlc
    {
        /// <summary>
        /// One "&lt;symbol&gt; &lt;TYPE&gt; &lt;value&gt;" or "&lt;%MBn|%MWn|%MDn&gt; &lt;value&gt;" per line;
        /// add the symbols your tests need.
        /// </summary>
        public const string Symbols = @"
Application.PLC_PRG.sym1 INT 12
Application.PLC_PRG.sym2 REAL 3.5
Application.PLC_PRG.sym3 UDINT 1000
Application.Test.u32 UDINT 7
Application.Test.str STRING start text
%MW0 1000
# ---- TelleTra (tests/TelleTra): every symbol a TelleTra test uses, one group per test so that ----
# ---- one test's writes never reach another's values; *_w* symbols are the write-back targets ----
Application.TT.run_udint UDINT 42
Application.TT.mp_bool BOOL 1
Application.TT.mp_dint DINT -1000
Application.TT.mp_str STRING hello
Application.TT.mp_wdint DINT 0
Application.TT.mp_wstr STRING none
Application.TT.dh_bool BOOL 1
Application.TT.dh_dint DINT -1000
Application.TT.dh_str STRING hello
Application.TT.dh_wdint DINT 0
Application.TT.dh_wstr STRING none
Application.TT.wa_bool BOOL 1
Application.TT.wa_int INT -5
Application.TT.wa_real REAL 1.5
Application.TT.wa_str STRING scada
Application.TT.wa_wint INT 0
Application.TT.wa_wstr STRING none
Application.TT.sp_bool BOOL 1
Application.TT.sp_int INT 12
Application.TT.sp_real REAL 2.5
Application.TT.sp_str STRING spark
Application.TT.sp_wint INT 0
Application.TT.sp_wstr STRING none
Application.TT.ap_a INT 1
Application.TT.ap_b INT 2
";
        private static readonly string PlcFile;

        // Runs once, on the first call of Ensure().
        static TestPlc()
        {
            PlcFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestPlc.txt");
            File.WriteAllText(PlcFile, Symbols);
            Environment.SetEnvironmentVariable("SELNOVIA_PLC", PlcFile);
        }

        /// <summary>Returns the PLC file's path.</summary>
        public static string Ensure()
        {
            return PlcFile;
        }
    }
}
