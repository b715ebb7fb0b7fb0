/*
 * Declares the managed entry points into a native controller-handler library, along with the
 * structs and enums those calls exchange, and holds no logic of its own. Each init function
 * returns a uint, and most other calls take a uint ulHandler as their first argument. Results come
 * back as raw uint values that callers can cast to PLC_RESULT, while HandlerGetState returns an
 * int. Cyclic reads use the IntPtr returned by the define call, which is later passed to the read
 * and delete calls. The structs are marshaled field by field in sequential layout, so their field
 * order and fixed sizes form the binary contract with the native side.
 */
using System;
using System.Runtime.InteropServices;

namespace AltaDor
{
    /// <summary>
    /// Holds only static extern members and nested types. Each extern binds by its EntryPoint
    /// string, so renaming a C# method does not change which native export is called.
    /// </summary>
    public class PlcLibrary
    {
        /// <summary>
        /// The DLL is located when the first extern here is called, not when the class loads, so a
        /// missing file shows up as DllNotFoundException at that first call.
        /// </summary>
        private const string PlcDll = "SelnoviaHandler.dll";

        /// <summary>
        /// LPStr passes a null-terminated ANSI copy of the address. SetLastError lets a caller read
        /// the native error through Marshal.GetLastWin32Error right after the call, before another
        /// interop call overwrites it.
        /// </summary>
        [DllImport(PlcDll, CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "HandlerInit")]
        public static extern uint HandlerInit([MarshalAs(UnmanagedType.LPStr)] string pszAddress);

        /// <summary>
        /// All three strings are converted to ANSI copies, so characters outside the current code
        /// page may be altered on the way in.
        /// </summary>
        [DllImport(PlcDll, CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "HandlerInit_User")]
        public static extern uint HandlerInit_User([MarshalAs(UnmanagedType.LPStr)] string pszAddress, [MarshalAs(UnmanagedType.LPStr)] string pszUserName, [MarshalAs(UnmanagedType.LPStr)] string pszPassword);

        [DllImport(PlcDll, CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "HandlerInitByIP")]
        public static extern uint HandlerInitByIP([MarshalAs(UnmanagedType.LPStr)] string pszIPAddress);

        [DllImport(PlcDll, CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "HandlerInitByIP_User")]
        public static extern uint HandlerInitByIP_User([MarshalAs(UnmanagedType.LPStr)] string pszIPAddress, [MarshalAs(UnmanagedType.LPStr)] string pszUserName, [MarshalAs(UnmanagedType.LPStr)] string pszPassword);

        [DllImport(PlcDll, CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "HandlerConnect")]
        public static extern uint HandlerConnect(uint ulHandler, uint ulTimeout);

        [DllImport(PlcDll, CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "HandlerDisconnect")]
        public static extern uint HandlerDisconnect(uint ulHandler);

        /// <summary>
        /// The return type is a signed int so that STATE_TERMINATE (-1) can be represented; casting
        /// a return of 3 to PLC_HANDLER_STATE gives STATE_SYMBOLS_LOADED.
        /// </summary>
        [DllImport(PlcDll, CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "HandlerGetState")]
        public static extern int HandlerGetState(uint ulHandler);
        
        /// <summary>
        /// pszApps is marshaled in both directions so the callee can fill its slots, and
        /// pulNumOfApp is by ref so the callee can both read and rewrite it.
        /// </summary>
        [DllImport(PlcDll, CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "SelnoviaHandlerGetApplicationList")]
        public static extern uint SelnoviaHandlerGetApplicationList(uint ulHandler, [Out, In] string[] pszApps, ref uint pulNumOfApp);

        /// <summary>
        /// From here on no CallingConvention is given, so the platform default applies, which on
        /// Windows is StdCall like the declarations above. Strings without MarshalAs still go as
        /// ANSI because DllImport defaults to CharSet.Ansi.
        /// </summary>
        [DllImport(PlcDll, SetLastError = true, EntryPoint= "SelnoviaHandlerGetApplicationInfo")]
        public static extern uint SelnoviaHandlerGetApplicationInfo(uint ulHandler, string pszApplication, out ProjectInfoStruct ppPrjInfo, out ApplicationInfoStructTag ppAppInfo);

        /// <summary>
        /// PlcSymbolDescStruct contains strings, so the marshaler builds a native buffer of exactly
        /// ppSymbolList.Length elements and, because of [Out], copies it back only after the call.
        /// allocNumOfSymbols should not exceed that length, since the callee has no other view of
        /// the buffer size.
        /// </summary>
        [DllImport(PlcDll, SetLastError = true, EntryPoint = "SelnoviaHandlerGetAllItems")]
        public static extern uint SelnoviaHandlerGetAllItems(uint ulHandler, uint allocNumOfSymbols, [Out] PlcSymbolDescStruct[] ppSymbolList, ref uint pulNumOfSymbols);

        /// <summary>
        /// pszSymbols and ulSymbolsSize are parallel arrays of ulNumOfSymbols entries. pppValues
        /// receives one PlcVarValueStruct per value, and pulNumOfValues is by ref so the callee can
        /// read and update it.
        /// </summary>
        [DllImport(PlcDll, SetLastError = true, EntryPoint = "SelnoviaHandlerSyncReadVarsFromPlc")]
        public static extern uint SelnoviaHandlerSyncReadVarsFromPlc(uint ulHandler, string[] pszSymbols, uint[] ulSymbolsSize, uint ulNumOfSymbols, [Out] PlcVarValueStruct[] pppValues, ref uint pulNumOfValues);

        /// <summary>
        /// All three arrays are passed in only and indexed alongside ulNumOfSymbols; nothing is
        /// copied back to the caller.
        /// </summary>
        [DllImport(PlcDll, SetLastError = true, EntryPoint = "SelnoviaHandlerSyncWriteVarsToPlc")]
        public static extern uint SelnoviaHandlerSyncWriteVarsToPlc(uint ulHandler, string[] pszSymbols, uint ulNumOfSymbols, uint[] ppbyValues, uint[] pulValueSizes);

        /// <summary>
        /// Writes a single symbol: the value goes as an ANSI string and its size as a plain uint
        /// passed by value.
        /// </summary>
        [DllImport(PlcDll, SetLastError = true, EntryPoint = "SelnoviaHandlerSyncWriteVarToPlc2")]
        public static extern uint SelnoviaHandlerSyncWriteVarToPlc2(uint ulHandler, string pszSymbols, string pulValues, uint pulValueSizes);

        /// <summary>
        /// The returned IntPtr is the hCycVarList that SelnoviaPLCHandlerCycReadVars and
        /// SelnoviaPLCHandlerCycDeleteVarList take. The two event arguments are passed as 32-bit
        /// uint values.
        /// </summary>
        [DllImport(PlcDll, SetLastError = true, EntryPoint = "SelnoviaPLCHandlerCycDefineVarList")]
        public static extern IntPtr SelnoviaPLCHandlerCycDefineVarList(uint ulHandler, string[] pszSymbols, uint ulNumOfSymbols, uint ulUpdateRate, uint hUpdateReadyEvent, uint hDataChangeEvent);

        [DllImport(PlcDll, SetLastError = true, EntryPoint = "SelnoviaPLCHandlerCycDeleteVarList")]
        public static extern uint SelnoviaPLCHandlerCycDeleteVarList(uint ulHandler, IntPtr hCycVarList);

        /// <summary>
        /// Reads through an IntPtr list from SelnoviaPLCHandlerCycDefineVarList, filling pppValues
        /// and pulNumOfValues the same way as the synchronous read.
        /// </summary>
        [DllImport(PlcDll, SetLastError = true, EntryPoint = "SelnoviaPLCHandlerCycReadVars")]
        public static extern uint SelnoviaPLCHandlerCycReadVars(uint ulHandler, IntPtr hCycVarList, uint[] ulSymbolsSize, [Out] PlcVarValueStruct[] pppValues, ref uint pulNumOfValues);

        [DllImport(PlcDll, SetLastError = true, EntryPoint = "SelnoviaHandlerScanNetwork")]
        public static extern uint SelnoviaHandlerScanNetwork();

        /// <summary>
        /// ulNumofPLCs is the capacity of pPLCs on input and the number of controllers found on
        /// output; call after SelnoviaHandlerScanNetwork.
        /// </summary>
        [DllImport(PlcDll, SetLastError = true, EntryPoint = "SelnoviaHandlerGetScanResult")]
        public static extern uint SelnoviaHandlerGetScanResult(ref uint ulNumofPLCs, [Out] SelnoviaNodeInfotyp[] pPLCs);

        /// <summary>
        /// The DeviceInfoStruct is an out parameter, copied into managed memory after the call
        /// returns.
        /// </summary>
        [DllImport(PlcDll, SetLastError = true, EntryPoint = "SelnoviaHandlerGetDeviceInfo")]
        public static extern uint SelnoviaHandlerGetDeviceInfo(uint ulHandler, out DeviceInfoStruct ppDeviceInfo);

        /// <summary>
        /// Five inline 80-byte ANSI strings come first, then three uints and a ushort. Each string
        /// field holds at most 79 characters plus its terminator, and reordering fields breaks the
        /// match with the native record.
        /// </summary>
        public struct SelnoviaNodeInfotyp
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszNodeAddr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszParentAddr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszNodeName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszDeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszVendorName;
            public uint ulTargetType;
            public uint ulTargetId;
            public uint ulTargetVersion;
            public ushort wMaxChannels;
        }

        /// <summary>
        /// Starts with a uint, followed by five inline 80-byte strings; the order must stay exactly
        /// as the native side lays it out.
        /// </summary>
        public struct ApplicationInfoStructTag
        {
            public uint ulLastChanges;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszProject;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszAuthor;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszDescription;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszProfile;
        }

        /// <summary>
        /// Five inline 80-byte strings are followed by five uints. The pwsz fields are still
        /// marshaled as ANSI ByValTStr, like every other string field in this file.
        /// </summary>
        public struct DeviceInfoStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszNodeAddress;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pwszNodeName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pwszTargetName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pwszTargetVendorName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszTargetVersion;
            public uint ulTargetId;
            public uint ulTargetType;
            public uint ulBufferSize;
            public uint DeviceSessionId;
            public uint bMotorola;
        }

        /// <summary>
        /// Values after -1 are implicit, so STATE_PLC_NOT_CONNECTED is 0 and
        /// STATE_PLC_NOT_CONNECTED_SYMBOLS_LOADED is 7. Inserting a member renumbers every later
        /// one and changes what casts from HandlerGetState yield.
        /// </summary>
        public enum PLC_HANDLER_STATE
        {
            STATE_TERMINATE = -1,
            STATE_PLC_NOT_CONNECTED,
            STATE_PLC_CONNECTED,
            STATE_NO_SYMBOLS,
            STATE_SYMBOLS_LOADED,
            STATE_RUNNING,
            STATE_DISCONNECT,
            STATE_NO_CONFIGURATION,
            STATE_PLC_NOT_CONNECTED_SYMBOLS_LOADED
        }

        /// <summary>
        /// The enum is backed by uint to match the extern return types. FAILED and DEFAULD are the
        /// uint forms of -1 and -2, far above the 0 to 32 status codes.
        /// </summary>
        public enum PLC_RESULT : uint
        {
            DEFAULD = 0xfffffffe,
            FAILED = 0xffffffff,
            OK = 0,
            PLC_NOT_CONNECTED = 1,
            PLC_LOGIN_FAILED = 2,
            PLC_NO_CYCLIC_LIST_DEFINED = 3,
            PLCHANDLER_INACTIVE = 4,
            LOADING_SYMBOLS_FAILED = 5,
            ITF_NOT_SUPPORTED = 6,
            COMM_FATAL = 7,
            NO_CONFIGURATION = 8,
            INVALID_PARAMETER = 9,
            ITF_FAILED = 10,
            NOT_SUPPORTED = 11,
            EXCEPTION = 12,
            TIMEOUT = 13,
            STILL_CONNECTED = 14,
            RECONNECTTHREAD_STILL_ACTIVE = 15,
            PLC_NOT_CONNECTED_SYMBOLS_LOADED = 16,
            NO_UPDATE = 17,
            OCX_CONVERSION_FAILED = 18,
            TARGETID_MISMATCH = 19,
            NO_OBJECT = 20,
            COMPONENTS_NOT_LOADED = 21,
            BUSY = 22,
            DISABLED = 23,
            PLC_FAILED = 24,
            INVALID_SYMBOL = 25,
            BUFFER_TOO_SMALL = 26,
            NO_PROJECT = 27,
            FILE_ERROR = 28,
            RETAIN_MISMATCH = 29,
            NO_ACCESS_RIGHTS = 30,
            DUPLICATE_PLC_NAME = 31,
            SIZE_MISMATCH = 32
        }

        /// <summary>
        /// With SizeConst 2, szAccess fits at most one character plus its terminator. usRefId and
        /// bySwapSize are narrower than their neighbours, so sequential layout inserts padding that
        /// the native record must share.
        /// </summary>
        public struct PlcSymbolDescStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszName;
            public uint ulTypeId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszType;
            public ushort usRefId;
            public uint ulOffset;
            public uint ulSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string szAccess;
            public byte bySwapSize;
        }

        /// <summary>
        /// Numbers are implicit from 0, so DATATYPE_REAL is 10, DATATYPE_STRING is 13 and
        /// DATATYPE_MAX is 27. Adding or moving a member shifts every later value.
        /// </summary>
        public enum PlcTypeClass : uint
        {
            DATATYPE_BOOL = 0,
            DATATYPE_SINT,
            DATATYPE_USINT,
            DATATYPE_BYTE,
            DATATYPE_INT,
            DATATYPE_UINT,
            DATATYPE_WORD,
            DATATYPE_DINT,
            DATATYPE_UDINT,
            DATATYPE_DWORD,
            DATATYPE_REAL,
            DATATYPE_LREAL,
            DATATYPE_TIME,
            DATATYPE_STRING,
            DATATYPE_BITORBYTE,
            DATATYPE_DATE,
            DATATYPE_TOD,
            DATATYPE_DT,
            DATATYPE_REF,
            DATATYPE_VOID,
            DATATYPE_LINT,
            DATATYPE_ULINT,
            DATATYPE_LTIME,
            DATATYPE_WSTRING,
            DATATYPE_LWORD,
            DATATYPE_BIT,
            DATATYPE_UNKNOWN,
            DATATYPE_MAX
        }

        /// <summary>
        /// byData is an inline 256-byte array, so each value slot has a fixed size. In sequential
        /// layout it starts at offset 5, right after the 4-byte timestamp and the quality byte.
        /// </summary>
        public struct PlcVarValueStruct
        {
            public uint ulTimeStamp;
            public byte bQuality;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] byData;
        }

        /// <summary>
        /// Holds the same inline 256-byte buffer as PlcVarValueStruct, without the timestamp and
        /// quality fields.
        /// </summary>
        public struct PlcWriteValueStruct
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] byData;
        }

        /// <summary>
        /// Two uints come before five inline 80-byte strings, and this struct comes back as the
        /// first out parameter of SelnoviaHandlerGetApplicationInfo.
        /// </summary>
        public struct ProjectInfoStruct
        {
            public uint ulProjectId;
            public uint ulTimestampUtc;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszProject;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszTitle;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszAuthor;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string pszDescription;
        }
    }
}
