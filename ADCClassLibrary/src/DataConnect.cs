/*
 * Describes one named connection to a remote device, registers it with the native library, and
 * then reads and writes its symbol and memory values by that name. The constructors store the
 * name, address and optional credentials. The timing properties and event handlers are read only
 * when NewDataConnect runs, so they must be set before that call. Sector registration and every
 * read or write pass the stored connection name to the native calls, which identify the connection
 * only by that name.
 */
using System;

namespace ADCClassLibrary
{
    public class DataConnect
    {

        // events
        public event OnConnectCompletedEvent ConnectionCompleted;
        /// <summary>
        /// Both handler delegates are passed to the native call as they stand when NewDataConnect
        /// runs; handlers attached later are not passed, and if there is no subscriber a null
        /// delegate is sent.
        /// </summary>
        public event OnDisconnectCompletedEvent DisConnectionCompleted;

        // properties
        private string m_szConnectName;
        private string m_szIp;
        private string m_szUserName = "";
        private string m_szPassword = "";
        /// <summary>
        /// The scan interval and both timeouts default to 1000 unless changed through the
        /// properties, and the user name and password default to empty strings.
        /// </summary>
        private int m_iScanInterval = 1000;
        private int m_iConnectTimeout = 1000;
        private int m_iTransactTimeout = 1000;

        // public function
        public DataConnect(string i_szConnectName, string i_szIp)
        {
            m_szConnectName = i_szConnectName;
            m_szIp = i_szIp;
        }
        public DataConnect(string i_szConnectName, string i_szIp, string i_szUserName, string i_szPassword)
        {
            m_szConnectName = i_szConnectName;
            m_szIp = i_szIp;
            m_szUserName = i_szUserName;
            m_szPassword = i_szPassword;
        }


        public ADC_ErrorCode NewDataConnect()
        {
            // IntPtr.Zero is sent as the user parameter, so both callbacks receive a zero i_Param.
            return (ADC_ErrorCode)ADCAPI.ADC_NewDataConnect(m_szConnectName,
                                                            m_szIp,
                                                            m_szUserName,
                                                            m_szPassword,
                                                            m_iScanInterval,
                                                            m_iConnectTimeout,
                                                            m_iTransactTimeout,
                                                            ConnectionCompleted,
                                                            DisConnectionCompleted,
                                                            IntPtr.Zero);
        }

        public Int32 ScanInterval
        {
            get { return m_iScanInterval; }
            set
            {
                // Negative values are ignored and the previous value is kept, while zero is
                // accepted; both timeout setters follow the same rule.
                if (value >= 0)
                {
                    m_iScanInterval = value;
                }
            }
        }

        public Int32 ConnectTimeout
        {
            get { return m_iConnectTimeout; }
            set
            {
                if (value >= 0)
                {
                    m_iConnectTimeout = value;
                }
            }
        }

        public Int32 TransactTimeout
        {
            get { return m_iTransactTimeout; }
            set
            {
                if (value >= 0)
                {
                    m_iTransactTimeout = value;
                }
            }
        }

        public ADC_ErrorCode AddSymdataSector(SymdataSector obj)
        {
            // Passes this connection's name so the sector is created under it.
            return obj.NewSymdataSector(m_szConnectName);
        }

        public ADC_ErrorCode AddMemdataSector(MemdataSector obj)
        {
            return obj.NewMemdataSector(m_szConnectName);
        }

        public ADC_ErrorCode ReadSymbolValue(string i_szSymbolName, out byte[] byData)
        {
            // Uses a fixed 256-byte receive buffer. Length tells the native call that capacity and
            // comes back as the number of bytes filled, which is how many bytes are copied into
            // byData on success.
            byte[] byBuffer = new byte[256];
            int Length = byBuffer.Length;
            byData = null;

            int Result = ADCAPI.ADC_ReadSymbolValue(m_szConnectName, i_szSymbolName, byBuffer, ref Length);
            if (Result == 0)
            {
                byData = new byte[Length];
                Array.Copy(byBuffer, 0, byData, 0, Length);
            }

            return (ADC_ErrorCode)Result;
        }

        public ADC_ErrorCode WriteSymbolValue(string i_szSymbolName, byte[] byData)
        {
            // Writes without a completion handler.
            return WriteSymbolValue(i_szSymbolName, byData, null);
        }

        public ADC_ErrorCode WriteSymbolValue(string i_szSymbolName, byte[] byData, OnSymdataWriteCompletedEvent evtHandler)
        {
            ADC_ErrorCode Result = ADC_ErrorCode.ADC_SUCCESS;
            
           // Null or empty data returns ADC_PARAMETER_INVALID without calling the native library.
           if((byData != null) && (byData.Length != 0) )
           {
               Result = (ADC_ErrorCode)ADCAPI.ADC_WriteSymbolValue(m_szConnectName, i_szSymbolName, byData, evtHandler);
           }
           else
           {
               Result = ADC_ErrorCode.ADC_PARAMETER_INVALID;
           }

            return Result;
        }

        public ADC_ErrorCode ReadSingleMemoryValue(string i_szMemStartAddress, out byte[] byData)
        {
            return ReadMultipleMemoryValue(i_szMemStartAddress, 1, out byData);
        }

        public ADC_ErrorCode ReadMultipleMemoryValue(string i_szMemStartAddress, int iTotal, out byte[] byData)
        {
            int iAppend = 0;
            byData = null;

            // An address shorter than its three-character prefix is invalid.
            if (i_szMemStartAddress.Length < 3) return ADC_ErrorCode.ADC_PARAMETER_INVALID;
            // Follows the same prefix rule as the local read: %MB, %MW and %MD map to 1, 2 and 4
            // bytes per item, so "%MD0" with iTotal 2 reserves 8 bytes.
            if (string.Equals(i_szMemStartAddress.Substring(0, 3), "%MB"))
            {
                iAppend = 1;
            }
            else if (string.Equals(i_szMemStartAddress.Substring(0, 3), "%MW"))
            {
                iAppend = 2;
            }
            else if (string.Equals(i_szMemStartAddress.Substring(0, 3), "%MD"))
            {
                iAppend = 4;
            }
            else
            {
                return ADC_ErrorCode.ADC_PARAMETER_INVALID;
            }

            if (iTotal <= 0)
            {
                return ADC_ErrorCode.ADC_PARAMETER_INVALID;
            }
            byte[] byBuffer = new byte[iAppend * iTotal];
            int Length = byBuffer.Length;
            byData = null;

            // Reads through the named connection; on a nonzero result byData stays null.
            int Result = ADCAPI.ADC_ReadMultipleMemoryValue(m_szConnectName, i_szMemStartAddress, iTotal, byBuffer, ref Length);
            if (Result == 0)
            {
                byData = new byte[Length];
                Array.Copy(byBuffer, 0, byData, 0, Length);
            }

            return (ADC_ErrorCode)Result;
        }

        public ADC_ErrorCode WriteSingleMemoryValue(string i_szMemStartAddress, byte[] byData, OnMemdataWriteCompletedEvent evtHandler)
        {
            // Single writes are multiple writes of one item.
            return WriteMultipleMemoryValue(i_szMemStartAddress, 1, byData, evtHandler);
        }

        public ADC_ErrorCode WriteSingleMemoryValue(string i_szMemStartAddress, byte[] byData)
        {
            return WriteMultipleMemoryValue(i_szMemStartAddress, 1, byData, null);
        }


        public ADC_ErrorCode WriteMultipleMemoryValue(string i_szMemStartAddress, int iTotal, byte[] byData, OnMemdataWriteCompletedEvent evtHandler)
        {
            // byData must not be null, since its length is read before the call; the full length
            // and iTotal go to the native write unchanged.
            int Length = byData.Length;
            return (ADC_ErrorCode)ADCAPI.ADC_WriteMultipleMemoryValue(m_szConnectName, i_szMemStartAddress, iTotal, byData, ref Length, evtHandler);
        }

        public ADC_ErrorCode WriteMultipleMemoryValue(string i_szMemStartAddress, int iTotal, byte[] byData)
        {
            return WriteMultipleMemoryValue(i_szMemStartAddress, iTotal, byData, null);
        }
    }
}
