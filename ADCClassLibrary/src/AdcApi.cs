using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ADCClassLibrary
{
    /// <summary>
    /// Static P/Invoke surface over the native service; every entry returns an int that callers
    /// cast to ADC_ErrorCode, where 0 is success.
    /// </summary>
    public class ADCAPI
    {
        /// <summary>
        /// Resolved by file name only, so the native library must sit on the process DLL search
        /// path or the first call throws DllNotFoundException.
        /// </summary>
        private const string ADCDll = "SelnoviaHandler.dll";

        //
        /// <summary>
        ///    initialize the system
        /// </summary>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_Initialize();

        //
        /// <summary>
        ///    terminate the system
        /// </summary>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_Terminate();

        //
        /// <summary>
        ///    get the version of the ADC service program
        /// </summary>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_GetVersion();

        //
        /// <summary>
        ///    start the data polling with defined scan interval
        /// </summary>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_StartDataPolling();

        //
        /// <summary>
        ///    stop the data polling
        /// </summary>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_StopDataPolling();

        //
        /// <summary>
        ///    set priority of the ADC service program
        /// </summary>
        /// <param name = "iPriority">
        ///    priority value, refer to ADC_Priority
        ///    idle = -15
        ///    lowest = -2,
        ///    below_normal = -1,
        ///    normal = 0,
        ///    above_normal = 1,
        ///    highest = 2,
        ///    time_critical = 15
        /// </param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_SetADCPriority(int iPriority);

        //
        /// <summary>
        ///    release ADC system cache resource
        /// </summary>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_ReleaseADCResource();


        //
        /// <summary>
        /// Create a new connection
        /// </summary>
        /// <param name="i_szConnectName"> The name of connection </param>
        /// <param name="i_szIp">          DataConnection IP address or HostName </param>
        /// <param name="i_szUserName">    User name for login PLC runtime application </param>
        /// <param name="i_szPassword">    Password to login PLC runtime application </param>
        /// <param name="i_iScanInterval"> A new connection scan interval in microseconds  </param>
        /// <param name="i_iConnectTimeout">A new connection connect timeout in microseconds </param>
        /// <param name="i_iTransactTimeout"> A new connection transaction timeout in microseconds </param>
        /// <param name="connEvtHandle"> A new connection notification function pointer </param>
        /// <param name="disconnEvtHandle"> A new disconnection notification function pointer </param>
        /// <param name="i_Param"> User-specific data from a calling process</param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_NewDataConnect(string i_szConnectName,
                                                    string i_szIp, 
                                                    string i_szUserName, 
                                                    string i_szPassword,
                                                    int i_iScanInterval, 
                                                    int i_iConnectTimeout, 
                                                    int i_iTransactTimeout,
                                                    OnConnectCompletedEvent connEvtHandle,
                                                    OnDisconnectCompletedEvent disconnEvtHandle, 
                                                    IntPtr i_Param);

        //
        /// <summary>
        /// Create a new symbol data sector
        /// </summary>
        /// <param name="i_szConnectName"> The name of connection </param>
        /// <param name="i_szSectorName"> The name of symbol data sector </param>
        /// <param name="evtHandle"> A new data sector notification function pointer </param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_NewSymdataSector(string i_szConnectName,
                                                      string i_szSectorName,
                                                      OnSymdataReadCompletedEvent evtHandle);

        //
        /// <summary>
        /// Add a new symbol data sector
        /// </summary>
        /// <param name="i_szConnectName"> The name of connection </param>
        /// <param name="i_szSectorName"> The name of symbol data sector </param>
        /// <param name="i_szSymbolName"> The name of symbol in symbol data sector </param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_AddSymbolToSector(string i_szConnectName,
                                                      string i_szSectorName, 
                                                      string i_szSymbolName);

        //
        /// <summary>
        /// Create a new memory data sector
        /// </summary>
        /// <param name="i_szConnectName"> The name of connection </param>
        /// <param name="i_szSectorName"> The name of memory data sector </param>
        /// <param name="i_szMemStartAddress"> A PLC device starting address of the memory data sector </param>
        /// <param name="i_iTotal"> number of PLC device in the memory data sector </param>
        /// <param name="evtHandle"> A new data sector notification function pointer </param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_NewMemdataSector(string i_szConnectName,
                                                      string i_szSectorName,
                                                      string i_szMemStartAddress,
                                                      int i_iTotal,
                                                      OnMemdataReadCompletedEvent evtHandle);

        //
        /// <summary>
        ///  reads symbol values from ADC memory map file
        /// </summary>
        /// <param name="i_szConnectName"> the name of the connection </param>
        /// <param name="i_szSymbolName"> the name of the symbol </param>
        /// <param name="o_pValue"> an array of byte contains the value of symbol value </param>
        /// <param name="pLength"> length of the buffer pointer to by o_pValue </param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_ReadSymbolValue(string i_szConnectName, string i_szSymbolName, 
                                                     [Out]byte[] o_pValue, ref int pLength);

        //
        /// <summary>
        ///  write symbol's values from ADC memory map file, if the evtHandle is not NULL, the function will be block until value write to PLC or the connection is broken.
        /// </summary>
        /// <param name="i_szConnectName"> the name of the connection </param>
        /// <param name="i_szSymbolName"> the name of the symbol </param>
        /// <param name="i_pValue"> an array of byte contains the value of symbol value </param>
        /// <param name="evtHandle"> notification when request return </param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_WriteSymbolValue(string i_szConnectName, 
                                                      string i_szSymbolName,
                                                      [Out]byte[] i_pValue,
                                                      OnSymdataWriteCompletedEvent evtHandle);

        //
        /// <summary>
        /// reads memory device values from ADC memory map file
        /// </summary>
        /// <param name="i_szConnectName"> the name of connection </param>
        /// <param name="i_szMemStartAddress"> device start address  </param>
        /// <param name="o_pValue"> an array of byte contains the value of symbol value </param>
        /// <param name="pLength"> the pointer length of array of byte </param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_ReadSingleMemoryValue(string i_szConnectName, 
                                                           string i_szMemStartAddress,
                                                           [Out]byte[] o_pValue,
                                                           ref int pLength);

        //
        /// <summary>
        ///    reads memory devices' values from ADC memory map file
        /// </summary>
        /// <param name="i_szConnectName"> the name of connection </param>
        /// <param name="i_szMemStartAddress">device start address </param>
        /// <param name="i_iTotal"> how many memory devices to read </param>
        /// <param name="o_pValue">an array of byte contains the value of symbol value </param>
        /// <param name="pLength">the pointer length of array of byte</param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_ReadMultipleMemoryValue(string i_szConnectName, 
                                                           string i_szMemStartAddress,
                                                           int i_iTotal,
                                                           [Out]byte[] o_pValue,
                                                           ref int pLength);

        //
        /// <summary>
        ///    only write memory device's values to ADC memory map file
        /// </summary>
        /// <param name="i_szConnectName"> the name of connection </param>
        /// <param name="i_szMemStartAddress">device start address </param>
        /// <param name="i_pValue">an array of byte contains the value of symbol value </param>
        /// <param name="i_Length">the pointer length of array of byte </param>
        /// <param name="evtHandle"> notification when request return</param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_WriteSingleMemoryValue(string i_szConnectName, string i_szMemStartAddress,
                                                                  [In]byte[] i_pValue,
                                                                  ref int i_Length,
                                                                  OnMemdataWriteCompletedEvent evtHandle);

        //
        /// <summary>
        ///    only write memory devices' values to ADC memory map file
        /// </summary>
        /// <param name="i_szConnectName"> the name of connection </param>
        /// <param name="i_szMemStartAddress"> device start address</param>
        /// <param name="i_iTotal"> how many memory devices to write </param>
        /// <param name="i_pValue">an array of byte contains the value of symbol value</param>
        /// <param name="i_Length">the pointer length of array of byte</param>
        /// <param name="evtHandle"> notification when request return</param>
        /// <returns >
        ///    Return 0 for success, Other values is the method execution failed.
        /// </returns>
        //
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_WriteMultipleMemoryValue(string i_szConnectName,
                                                           string i_szMemStartAddress,
                                                           int i_iTotal,
                                                           [In]byte[] i_pValue,
                                                           ref int i_Length,
                                                           OnMemdataWriteCompletedEvent evtHandle);

        /// <summary>
        /// Returns a status code like the other entries; the wrapper casts it to ADC_ErrorCode
        /// without checking it.
        /// </summary>
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_ShowConnection();

        /// <summary>
        /// The _Local entries take no connection name, so they act on the local memory map rather
        /// than on a named connection.
        /// </summary>
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_ReadSingleMemoryValue_Local(string i_szMemStartAddress,
                                                           [Out]byte[] o_pValue,
                                                           ref int pLength);

        /// <summary>
        /// pLength goes in as the buffer size and comes back as the byte count written; callers
        /// trim the buffer to that returned length.
        /// </summary>
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_ReadMultipleMemoryValue_Local(string i_szMemStartAddress,
                                                           int i_iTotal,
                                                           [Out]byte[] o_pValue,
                                                           ref int pLength);

        /// <summary>
        /// i_Length is passed by reference, so the native side may update it even though this is a
        /// write.
        /// </summary>
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_WriteSingleMemoryValue_Local(string i_szMemStartAddress,
                                                                  [In]byte[] i_pValue,
                                                                  ref int i_Length);

        /// <summary>
        /// Unlike the connection-based write, this takes no completion callback, so no write
        /// notification can be requested.
        /// </summary>
        [DllImport(ADCAPI.ADCDll, SetLastError = true)]
        public static extern int ADC_WriteMultipleMemoryValue_Local(string i_szMemStartAddress,
                                                           int i_iTotal,
                                                           [In]byte[] i_pValue,
                                                           ref int i_Length);
    }

    /// <summary>
    /// ADC notification return define
    /// </summary>
    public enum ADC_ErrorCode
    {
        /// <summary>
        /// Zero is the only success value; every wrapper compares against it before trusting any
        /// output buffer.
        /// </summary>
        ADC_SUCCESS = 0,

        // ADC Error Code from 1000
        ADCERROR_BASE = 1000,
        /// <summary>
        /// Error codes are grouped by thousands: 1xxx service, 2xxx PLC handler, 3xxx memory
        /// handler, 4xxx internal.
        /// </summary>
        PLCHANDLERERR_BASE = 2000,
        /// <summary>
        /// The 39xx range below sits inside this memory block, so a range check on 3000 to 3999
        /// also catches the Modbus exceptions.
        /// </summary>
        MEMORYERR_BASE = 3000,
        /// <summary>
        /// No named codes exist in this block, so a value here comes back as a bare number.
        /// </summary>
        INTERNALERR_BASE = 4000,
        /// <summary>
        /// Codes from here to 1010 belong to the ADCERROR_BASE block.
        /// </summary>
        ADC_HANDLE_INVALID = 1001,
        ADC_PARAMETER_INVALID = 1002,
        ADC_THREAD_RUNNING = 1003,
        ADC_THREAD_STOP = 1004,
        ADC_MEMALLOC_FAILED = 1005,
        ADC_OBJECT_DUPLICATED = 1006,
        ADC_OBJECT_NOT_EXIST = 1007,
        ADC_SETPRIO_FAILED = 1008,
        ADC_CREATE_THREAD_FAILED = 1009,
        /// <summary>
        /// Reported when a sector grows past the size the service accepts.
        /// </summary>
        ADC_EXCEED_SECTOR_SIZE = 1010,

        // For PLC Handler
        ADC_PLC_CONNECTED = 2001,
        /// <summary>
        /// The 2001 to 2099 codes describe PLC connection and symbol state rather than call
        /// failures alone.
        /// </summary>
        ADC_PLC_NOT_CONNECTED = 2002,
        ADC_PLC_NO_SYMBOLS = 2003,
        ADC_PLC_SYMBOLS_LOADED = 2004,
        ADC_PLC_DISCONNECT = 2005,
        ADC_PLC_NO_CONFIGURATION = 2006,
        /// <summary>
        /// The connection is down but symbols are still loaded, so cached symbol data may still be
        /// read.
        /// </summary>
        ADC_PLC_NOT_CONNECTED_SYMBOLS_LOADED = 2007,
        ADC_PLC_SYMBOL_NOT_MATCH = 2008,
        ADC_PLC_SYMBOL_SIZE_NOT_MATCH = 2009,
        ADC_PLC_SYMBOL_VALUE_NOT_READY = 2010,
        ADC_PLC_NOT_VALID_DEVICE = 2011,
        /// <summary>
        /// 2099 closes the PLC block; codes between 2012 and 2098 have no name here.
        /// </summary>
        ADC_PLC_INTERNAL_ERROR = 2099,

        // For MEMory Handler
        ADC_MEM_CONNECTED = 3001,
        /// <summary>
        /// Codes 3002 to 3010 come from the socket layer of the memory handler.
        /// </summary>
        ADC_MEM_WSASTART_FAILED = 3002,
        ADC_MEM_WSACLEAN_FAILED = 3003,
        ADC_MEM_CREATESOCK_FAILED = 3004,
        ADC_MEM_WAIT_TIMEOUT = 3005,
        ADC_MEM_CONNECT_FAILED = 3006,
        ADC_MEM_TCPSEND_FAILED = 3007,
        ADC_MEM_TCPRECV_FAILED = 3008,
        ADC_MEM_SOCKET_CLOSED = 3009,
        /// <summary>
        /// The memory handler was still busy with an earlier request.
        /// </summary>
        ADC_MEM_THREAD_BUSY = 3010,

        // Modbus closed code
        MODEXCEPT_BASE = 3900,
        /// <summary>
        /// Each 39xx code is MODEXCEPT_BASE plus the Modbus exception number, so 3902 means
        /// exception 02.
        /// </summary>
        ADC_MEM_MODEXCEPT_01 = 3901,
        ADC_MEM_MODEXCEPT_02 = 3902,
        ADC_MEM_MODEXCEPT_03 = 3903,
        ADC_MEM_MODEXCEPT_04 = 3904,
        ADC_MEM_MODEXCEPT_05 = 3905,
        ADC_MEM_MODEXCEPT_06 = 3906,
        ADC_MEM_MODEXCEPT_07 = 3907,
        ADC_MEM_MODEXCEPT_08 = 3908,
        /// <summary>
        /// 99 is a catch-all Modbus exception outside 01 to 08.
        /// </summary>
        ADC_MEM_MODEXCEPT_99 = 3999,

    }

    //
    /// <summary>
    /// Synchronous notification function for reporting the symbol data collected from the specified sector.
    /// </summary>
    /// <param name="i_lResult">1. result of read symbol cache error code from ADC server side.
    ///    <para>ADC_SUCCESS   (0) 		                            The operation has completed successfully </para>
    ///    <para>ADC_PARAMETER_INVALID (1002)    	                The parameter is invalid </para>
    ///    <para>ADC_OBJECT_NOT_EXIST	(1007)		                The subscriber-sector does not exist </para>
    ///    <para>ADC_PLC_SYMBOL_NOT_MATCH  (2008)		            The symbol in symbol cache is not match in memory sector </para>
    ///    <para>ADC_PLC_SYMBOL_SIZE_NOT_MATCH (2009)		           The symbol cache size is not match in memory sector  </para>
    ///    <para>ADC_PLC_SYMBOL_VALUE_NOT_READY  (2010)	      The symbol cache value is not ready  </para>
    ///    2.result of read or write memory error code from ADC server side.
    ///    <para>ADC_SUCCESS  (0)         The operation has completed successfully </para>
    ///    <para>ADC_MEM_WAIT_TIMEOUT  (3005)                The communication is timeout between PLC and Memory handler </para>
    ///    <para>ADC_MEM_TCPSEND_FAILED(3007)                TCP data send is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_TCPRECV_FAILED(3008)                TCP data receive is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_SOCKET_CLOSED (3009)                TCP socket is closed between PLC and Memory handler</para>
    /// </param>
    /// <param name="i_szSectorName">          the name of the symbol-sector</param>
    /// <param name="i_iTotal">                total bytes per record in symdata sector</param>
    /// <param name="i_Param">                 user-specific data from a calling process </param>
    //
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnSymdataReadCompletedEvent(Int32 i_lResult, string i_szSectorName, Int32 i_iTotal, IntPtr i_Param);

    //
    /// <summary>
    /// Synchronous notification function for reporting the symbol data write to PLC or memory from ADC API.
    /// If the function is marked "block", you will got the notification while data write to PLC successfully or failed.
    /// </summary>
    /// <param name="i_lResult">1. result of write symbol cache error code from ADC server side.
    ///    <para>ADC_SUCCESS   (0) 		                            The operation has completed successfully </para>
    ///    <para>ADC_PARAMETER_INVALID (1002)    	                The parameter is invalid </para>
    ///    <para>ADC_OBJECT_NOT_EXIST	(1007)		                The subscriber-sector does not exist </para>
    ///    <para>ADC_PLC_SYMBOL_NOT_MATCH  (2008)		            The symbol in symbol cache is not match in memory sector </para>
    ///    <para>ADC_PLC_SYMBOL_SIZE_NOT_MATCH (2009)		           The symbol cache size is not match in memory sector  </para>
    ///    <para>ADC_PLC_SYMBOL_VALUE_NOT_READY  (2010)	      The symbol cache value is not ready  </para>
    ///    2.result of read or write memory error code from ADC server side.
    ///    <para>ADC_SUCCESS  (0)         The operation has completed successfully </para>
    ///    <para>ADC_MEM_WAIT_TIMEOUT  (3005)                The communication is timeout between PLC and Memory handler </para>
    ///    <para>ADC_MEM_TCPSEND_FAILED(3007)                TCP data send is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_TCPRECV_FAILED(3008)                TCP data receive is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_SOCKET_CLOSED (3009)                TCP socket is closed between PLC and Memory handler</para>
    /// </param>
    /// <param name="i_Param"> user-specific data from a calling process </param>
    //
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnSymdataWriteCompletedEvent(Int32 i_lResult, IntPtr i_Param);

    //
    /// <summary>
    /// Synchronous notification function for reporting the symbol data collected from the specified sector.
    /// </summary>
    /// <param name="i_lResult">result of error code from ADC server side.
    ///    <para>ADC_SUCCESS                                          The operation has completed successfully </para>
    ///    <para>ADC_PLC_DISCONNECT                                   The device's connection is disconnect</para>
    ///    <para>ADC_MEM_WAIT_TIMEOUT                                 The communication is timeout between PLC and Memory handler </para>
    ///    <para>ADC_MEM_TCPSEND_FAILED                               TCP data send is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_TCPRECV_FAILED                               TCP data receive is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_SOCKET_CLOSED                                TCP socket is closed between PLC and Memory handler</para>
    /// </param>
    /// <param name="i_szConnectionName"> the name of the connection</param>
    /// <param name="i_Param"> user-specific data from a calling process </param>
    //
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnConnectCompletedEvent(Int32 i_lResult, string i_szConnectionName, IntPtr i_Param);

    //
    /// <summary>
    /// Synchronous notification function for reporting the symbol data collected from the specified sector.
    /// </summary>
    /// <param name="i_lResult">result of error code from ADC server side.
    ///    <para>ADC_SUCCESS                                          The operation has completed successfully </para>
    ///    <para>ADC_PLC_DISCONNECT                                   The device's connection is disconnect</para>
    ///    <para>ADC_MEM_WAIT_TIMEOUT                                 The communication is timeout between PLC and Memory handler </para>
    ///    <para>ADC_MEM_TCPSEND_FAILED                               TCP data send is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_TCPRECV_FAILED                               TCP data receive is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_SOCKET_CLOSED                                TCP socket is closed between PLC and Memory handler</para>
    /// </param>
    /// <param name="i_szConnectionName"> the name of the connection</param>
    /// <param name="i_Param"> user-specific data from a calling process </param>
    //
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnDisconnectCompletedEvent(Int32 i_lResult, string i_szConnectionName, IntPtr i_Param);

    //
    /// <summary>
    /// Synchronous notification function for reporting the memory data collected from the specified sector.
    /// </summary>
    /// <param name="i_lResult">result of error code from ADC server side.
    ///    <para>ADC_SUCCESS                                          The operation has completed successfully </para>
    ///    <para>ADC_MEM_WAIT_TIMEOUT (3005)                          The communication is timeout between PLC and Memory handler </para>
    ///    <para>ADC_MEM_TCPSEND_FAILED(3007)                         TCP data send is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_TCPRECV_FAILED(3008)                         TCP data receive is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_SOCKET_CLOSED (3009)                         TCP socket is closed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_MODEXCEPT_01 (3901)                          Modbus communication error code...01</para>
    ///    <para>ADC_MEM_MODEXCEPT_02 (3902)                          Modbus communication error code...02</para>
    ///    <para>ADC_MEM_MODEXCEPT_03 (3903)                          Modbus communication error code...03 </para>
    ///    <para>ADC_MEM_MODEXCEPT_04 (3904)                          Modbus communication error code...04</para>
    ///    <para>ADC_MEM_MODEXCEPT_05 (3905)                          Modbus communication error code...05</para>
    ///    <para>ADC_MEM_MODEXCEPT_06 (3906)                          Modbus communication error code...06</para>
    ///    <para>ADC_MEM_MODEXCEPT_07 (3907)                          Modbus communication error code...07</para>
    ///    <para>ADC_MEM_MODEXCEPT_08 (3908)                          Modbus communication error code...08</para>
    ///    <para>ADC_MEM_MODEXCEPT_99 (3999)                          Modbus communication error code...99</para>
    /// </param>
    /// <param name="i_szSectorName">          the name of the symbol-sector</param>
    /// <param name="i_iTotal"> the total devices count of the memory data sector</param>
    /// <param name="i_Param"> user-specific data from a calling process </param>
    //
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnMemdataReadCompletedEvent(Int32 i_lResult, string i_szSectorName, Int32 i_iTotal, IntPtr i_Param);

    //
    /// <summary>
    /// Synchronous notification function for reporting data write to PLC or memory from ADC API.
    /// If the function is marked "block", you will got the notification while data write to PLC successfully or failed.
    /// </summary>
    /// <param name="i_lResult">1.result of error code from ADC server side.
    ///    <para>ADC_SUCCESS                                          The operation has completed successfully </para>
    ///    <para>ADC_MEM_WAIT_TIMEOUT (3005)                          The communication is timeout between PLC and Memory handler </para>
    ///    <para>ADC_MEM_TCPSEND_FAILED(3007)                         TCP data send is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_TCPRECV_FAILED(3008)                         TCP data receive is failed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_SOCKET_CLOSED (3009)                         TCP socket is closed between PLC and Memory handler</para>
    ///    <para>ADC_MEM_MODEXCEPT_01 (3901)                          Modbus communication error code...01</para>
    ///    <para>ADC_MEM_MODEXCEPT_02 (3902)                          Modbus communication error code...02</para>
    ///    <para>ADC_MEM_MODEXCEPT_03 (3903)                          Modbus communication error code...03 </para>
    ///    <para>ADC_MEM_MODEXCEPT_04 (3904)                          Modbus communication error code...04</para>
    ///    <para>ADC_MEM_MODEXCEPT_05 (3905)                          Modbus communication error code...05</para>
    ///    <para>ADC_MEM_MODEXCEPT_06 (3906)                          Modbus communication error code...06</para>
    ///    <para>ADC_MEM_MODEXCEPT_07 (3907)                          Modbus communication error code...07</para>
    ///    <para>ADC_MEM_MODEXCEPT_08 (3908)                          Modbus communication error code...08</para>
    ///    <para>ADC_MEM_MODEXCEPT_99 (3999)                          Modbus communication error code...99</para>
    ///    2.result of write memory error code from ADC server side.
    /// </param>
    /// <param name="i_Param"> user-specific data from a calling process </param>
    //
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnMemdataWriteCompletedEvent(Int32 i_lResult, IntPtr i_Param);

}
