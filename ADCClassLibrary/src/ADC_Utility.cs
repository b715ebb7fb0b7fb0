/*
 * Wraps the native ADC library for .NET callers and converts raw byte buffers to and from typed
 * values. ADCBasic starts the native system when it is constructed and releases and terminates it
 * when it is finalized. Its other methods forward to ADCAPI and cast the native integer result to
 * ADC_ErrorCode, where 0 is ADC_SUCCESS. Connections are registered by passing a DataConnect to
 * AddDataConnect. Memory reads size their receive buffer from the address prefix, and the static
 * ADCTool converters turn the byte arrays that reads return, or that writes take, into numbers or
 * strings and back.
 */
using System;
using System.Linq;
using System.Text;

namespace ADCClassLibrary
{
    /// <summary>
    /// Holds no state of its own; each instance ties the native system's start and stop to its own
    /// construction and finalization.
    /// </summary>
    public class ADCBasic
    {
        /// <summary>
        /// Calls ADC_Initialize on construction and discards its return code, so a failed start is
        /// not reported to the caller here.
        /// </summary>
        public ADCBasic()
        {
            ADCAPI.ADC_Initialize();
        }
        /// <summary>
        /// Runs when the garbage collector finalizes the object, not at a fixed point in the
        /// program; it releases the native cache resources first and then terminates the system,
        /// ignoring both return codes.
        /// </summary>
        ~ADCBasic()
        {
            ADCAPI.ADC_ReleaseADCResource();
            ADCAPI.ADC_Terminate();
        }

        /// <summary>
        /// The native int is cast to UInt32 without a range check, so a negative value would become
        /// a large unsigned one, for example -1 becomes 4294967295.
        /// </summary>
        public UInt32 GetVersion()
        {
            return (UInt32)ADCAPI.ADC_GetVersion();
        }

        public ADC_ErrorCode StartDataPolling()
        {
            return (ADC_ErrorCode)ADCAPI.ADC_StartDataPolling();
        }

        public ADC_ErrorCode StopDataPolling()
        {
            return (ADC_ErrorCode)ADCAPI.ADC_StopDataPolling();
        }

        public ADC_ErrorCode SetADCPriority(ADC_Priority priority)
        {
            // Convert.ToInt32 yields the enum's underlying value, so HIGHEST is sent as 2 and IDLE
            // as -15.
            return (ADC_ErrorCode)ADCAPI.ADC_SetADCPriority(Convert.ToInt32(priority));
        }

        public ADC_ErrorCode ShowConnection()
        {
            return (ADC_ErrorCode)ADCAPI.ADC_ShowConnection();
        }

        /// <summary>
        /// Hands off to DataConnect.NewDataConnect, which registers the connection using that
        /// object's name, address, credentials, timing values and current event handlers.
        /// </summary>
        public ADC_ErrorCode AddDataConnect(DataConnect obj)
        {
            return obj.NewDataConnect();
        }

        // for local usage test only
        public ADC_ErrorCode ReadSingleMemoryValue_Local(string i_szMemStartAddress, out byte[] byData)
        {
            // A single read is a multiple read of one item, so the buffer is 1, 2 or 4 bytes
            // depending on the prefix.
            return ReadMultipleMemoryValue_Local(i_szMemStartAddress, 1, out byData);
        }

        // for local usage test only
        public ADC_ErrorCode ReadMultipleMemoryValue_Local(string i_szMemStartAddress, int iTotal, out byte[] byData)
        {
            int iAppend = 0;
            byData = null;

            // An address shorter than its three-character prefix is invalid.
            if (i_szMemStartAddress.Length < 3) return ADC_ErrorCode.ADC_PARAMETER_INVALID;
            // The prefix fixes the byte size of each item: %MB is 1, %MW is 2 and %MD is 4. Any
            // other prefix, including a lowercase one, is rejected before any native call because
            // string.Equals compares ordinally.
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
            // A count of zero or below fails the same way, which also keeps the buffer size
            // computed next positive.
            if(iTotal <= 0)
            {
                return ADC_ErrorCode.ADC_PARAMETER_INVALID;
            }
            // Buffer size is item size times count; for example "%MW10" with iTotal 3 gives 2 * 3
            // = 6 bytes.
            byte[] byBuffer = new byte[iAppend * iTotal];
            int Length = byBuffer.Length;
            byData = null;

            // Length goes in as the buffer capacity and is passed by reference so the native call
            // can report how many bytes it actually filled.
            int Result = ADCAPI.ADC_ReadMultipleMemoryValue_Local(i_szMemStartAddress, iTotal, byBuffer, ref Length);
            if (Result == 0)
            {
                // On success only the first Length bytes are copied out, so byData matches the
                // reported size; on any nonzero result byData stays null.
                byData = new byte[Length];
                Array.Copy(byBuffer, 0, byData, 0, Length);
            }

            return (ADC_ErrorCode)Result;
        }

        // for local usage test only
        public ADC_ErrorCode WriteSingleMemoryValue_Local(string i_szMemStartAddress, byte[] byData)
        {
            // Passes a count of 1 and sends the byte array exactly as given.
            return WriteMultipleMemoryValue_Local(i_szMemStartAddress, 1, byData);
        }

        // for local usage test only
        public ADC_ErrorCode WriteMultipleMemoryValue_Local(string i_szMemStartAddress, int iTotal, byte[] byData)
        {
            // byData must not be null, since its Length is read first; the full array length and
            // iTotal go to the native write unchanged.
            int Length = byData.Length;
            return (ADC_ErrorCode)ADCAPI.ADC_WriteMultipleMemoryValue_Local(i_szMemStartAddress, iTotal, byData, ref Length);
        }

        /// <summary>
        /// The underlying values are passed as they are to the native call, so they must stay in
        /// step with the native priority scale.
        /// </summary>
        public enum ADC_Priority
        {
            IDLE = -15,
            LOWEST = -2,
            BELOW_NORMAL = -1,
            NORMAL = 0,
            ABOVE_NORMAL = 1,
            HIGHEST = 2,
            TIME_CRITICAL = 15,
        }
    }

    /// <summary>
    /// Stateless static helpers. Decoders build typed values with BitConverter, and encoders copy a
    /// typed array's raw memory with Buffer.BlockCopy, so both directions use the machine's native
    /// byte order.
    /// </summary>
    public class ADCTool
    {
        #region To String
        public static void ByteArrayConvertToString(byte[] byData, out string oValue)
        {
            oValue = "";
            if (byData != null)
            {
                // Decodes the bytes as UTF-8 and keeps only the text before the first zero byte,
                // so a zero-padded buffer yields just its string; the bytes of "AB" followed by
                // two zero bytes give "AB". Null input gives an empty string.
                string[] strList = System.Text.Encoding.UTF8.GetString(byData).Split('\0');
                oValue = strList[0];
            }
        }
        #endregion

        #region To UInt16,UInt32,UInt64,Byte, SByte
        /// <summary>
        /// Null or empty input leaves oValue null rather than setting it to an empty array.
        /// </summary>
        public static void ByteArrayConvertToUint16Array(byte[] byData, out ushort[] oValue)
        {
            int type = sizeof(UInt16);
            oValue = null;
            if ((byData != null) && (byData.Length != 0))
            {
                // Rounds the count up so that trailing bytes still form a value: 5 bytes give (5 +
                // 1) / 2 = 3 values.
                int rows = (byData.Length + (type - 1)) / type;
                byte[] byTmp = new byte[rows * type];
                oValue = new UInt16[rows];

                // Copying into the zero-filled byTmp, whose length is a whole number of values,
                // pads the last value with zero bytes so BitConverter never reads past the end.
                Array.Copy(byData, 0, byTmp, 0, byData.Length);
                for (int i = 0; i < rows; i++)
                {
                    // Each value is read from type bytes at offset i * type, in the machine's byte
                    // order.
                    oValue[i] = BitConverter.ToUInt16(byTmp, i * type);
                }
            }
        }
        public static void ByteArrayConvertToUint32Array(byte[] byData, out uint[] oValue)
        {
            int type = sizeof(UInt32);
            oValue = null;
            if ((byData != null) && (byData.Length != 0))
            {
                // Uses the same rounding for 4-byte values: 5 bytes give (5 + 3) / 4 = 2 values,
                // and the second is built from one data byte and three zero bytes.
                int rows = (byData.Length + (type - 1)) / type;
                byte[] byTmp = new byte[rows * type];
                oValue = new UInt32[rows];

                Array.Copy(byData, 0, byTmp, 0, byData.Length);
                for (int i = 0; i < rows; i++)
                {
                    oValue[i] = BitConverter.ToUInt32(byTmp, i * type);
                }
            }
        }
        public static void ByteArrayConvertToUint64Array(byte[] byData, out ulong[] oValue)
        {
            int type = sizeof(UInt64);
            oValue = null;
            if ((byData != null) && (byData.Length != 0))
            {
                int rows = (byData.Length + (type - 1)) / type;
                byte[] byTmp = new byte[rows * type];
                oValue = new UInt64[rows];

                Array.Copy(byData, 0, byTmp, 0, byData.Length);
                for (int i = 0; i < rows; i++)
                {
                    oValue[i] = BitConverter.ToUInt64(byTmp, i * type);
                }
            }
        }
        public static void ByteArrayConvertToSbyteArray(byte[] byData, out sbyte[] oValue)
        {
            oValue = null;
            if ((byData != null) && (byData.Length != 0))
            {
                int rows = byData.Length;
                oValue = new sbyte[rows];
                for (int i = 0; i < rows; i++)
                {
                    // The cast reinterprets each byte's bits, so 200 becomes -56 while 127 stays
                    // 127.
                    oValue[i] = (sbyte)byData[i];
                }
            }
        }
        #endregion

        #region To Int16,Int32,Int64,Float,Double
        public static void ByteArrayConvertToInt16Array(byte[] byData, out short[] oValue)
        {
            int type = sizeof(Int16);
            oValue = null;
            if ((byData != null) && (byData.Length != 0))
            {
                int rows = (byData.Length + (type - 1)) / type;
                byte[] byTmp = new byte[rows * type];
                oValue = new Int16[rows];

                Array.Copy(byData, 0, byTmp, 0, byData.Length);
                for (int i = 0; i < rows; i++)
                {
                    oValue[i] = BitConverter.ToInt16(byTmp, i * type);
                }
            }
        }
        public static void ByteArrayConvertToInt32Array(byte[] byData, out int[] oValue)
        {
            int type = sizeof(Int32);
            oValue = null;
            if ((byData != null) && (byData.Length != 0))
            {
                int rows = (byData.Length + (type - 1)) / type;
                byte[] byTmp = new byte[rows * type];
                oValue = new Int32[rows];

                Array.Copy(byData, 0, byTmp, 0, byData.Length);
                for (int i = 0; i < rows; i++)
                {
                    oValue[i] = BitConverter.ToInt32(byTmp, i * type);
                }
            }
        }
        public static void ByteArrayConvertToInt64Array(byte[] byData, out long[] oValue)
        {
            int type = sizeof(Int64);
            oValue = null;
            if ((byData != null) && (byData.Length != 0))
            {
                int rows = (byData.Length + (type - 1)) / type;
                byte[] byTmp = new byte[rows * type];
                oValue = new Int64[rows];

                Array.Copy(byData, 0, byTmp, 0, byData.Length);
                for (int i = 0; i < rows; i++)
                {
                    oValue[i] = BitConverter.ToInt64(byTmp, i * type);
                }
            }
        }
        public static void ByteArrayConvertToFloatArray(byte[] byData, out float[] oValue)
        {
            int type = sizeof(float);
            oValue = null;
            if ((byData != null) && (byData.Length != 0))
            {
                int rows = (byData.Length + (type - 1)) / type;
                byte[] byTmp = new byte[rows * type];
                oValue = new float[rows];

                Array.Copy(byData, 0, byTmp, 0, byData.Length);
                for (int i = 0; i < rows; i++)
                {
                    // Each float is rebuilt from four raw bytes, so the data must hold IEEE 754
                    // singles in the machine's byte order.
                    oValue[i] = BitConverter.ToSingle(byTmp, i * type);
                }
            }
        }
        public static void ByteArrayConvertToDoubleArray(byte[] byData, out double[] oValue)
        {
            int type = sizeof(double);
            oValue = null;
            if ((byData != null) && (byData.Length != 0))
            {
                int rows = (byData.Length + (type - 1)) / type;
                byte[] byTmp = new byte[rows * type];
                oValue = new double[rows];

                Array.Copy(byData, 0, byTmp, 0, byData.Length);
                for (int i = 0; i < rows; i++)
                {
                    oValue[i] = BitConverter.ToDouble(byTmp, i * type);
                }
            }
        }
        #endregion

        #region From String
        public static void StringConvertToByteArray(string Value, out byte[] byData)
        {
            // Appends a terminator so the encoded bytes end in the zero byte that
            // ByteArrayConvertToString stops at; "AB" becomes 3 bytes. A null Value concatenates
            // as empty and encodes as a single zero byte.
            Value = Value + "\0";
            byData = System.Text.Encoding.UTF8.GetBytes(Value);
        }
        public static void StringConvertToByteArray(string Value, int iLen, out byte[] byData)
        {
            Value = Value + "\0";
            byte[] byTmp = System.Text.Encoding.UTF8.GetBytes(Value);
            // The result is at least iLen bytes long and never shorter than the encoded text. "AB"
            // with iLen 8 gives 3 text bytes followed by 5 zero bytes, while iLen 2 gives the 3
            // bytes unchanged, with no truncation.
            byData = new byte[Math.Max(byTmp.Length, iLen)];

            Array.Copy(byTmp, 0, byData, 0, byTmp.Length);
        }
        #endregion

        #region From UInt16,UInt32,UInt64,Byte, SByte
        /// <summary>
        /// Null or empty input leaves byData null.
        /// </summary>
        public static void Uint16ArrayConvertToByteArray(UInt16[] Value, out byte[] byData)
        {
            int type = sizeof(UInt16);
            byData = null;
            if ((Value != null) && (Value.Length != 0))
            {
                // rows here counts bytes, not values: three UInt16 values give 6 bytes.
                int rows = (Value.Length) * type;
                byData = new byte[rows];

                // BlockCopy copies the array's in-memory bytes, so { 1 } gives the bytes 1 then 0
                // on a little-endian machine.
                Buffer.BlockCopy(Value, 0, byData, 0, rows);
            }
        }
        public static void Uint32ArrayConvertToByteArray(UInt32[] Value, out byte[] byData)
        {
            int type = sizeof(UInt32);
            byData = null;
            if ((Value != null) && (Value.Length != 0))
            {
                int rows = (Value.Length) * type;
                byData = new byte[rows];

                Buffer.BlockCopy(Value, 0, byData, 0, rows);
            }
        }
        public static void Uint64ArrayConvertToByteArray(UInt64[] Value, out byte[] byData)
        {
            int type = sizeof(UInt64);
            byData = null;
            if ((Value != null) && (Value.Length != 0))
            {
                int rows = (Value.Length) * type;
                byData = new byte[rows];

                Buffer.BlockCopy(Value, 0, byData, 0, rows);
            }
        }
        public static void SbyteArrayConvertToByteArray(sbyte[] Value, out byte[] byData)
        {
            // With one byte per element this is a bit-for-bit copy and the reverse of
            // ByteArrayConvertToSbyteArray.
            int type = sizeof(byte);
            byData = null;
            if ((Value != null) && (Value.Length != 0))
            {
                int rows = (Value.Length) * type;
                byData = new byte[rows];

                Buffer.BlockCopy(Value, 0, byData, 0, rows);
            }
        }
        #endregion

        #region From Int16,Int32,Int64,Float,Double
        public static void Int16ArrayConvertToByteArray(Int16[] Value, out byte[] byData)
        {
            int type = sizeof(Int16);
            byData = null;
            if ((Value != null) && (Value.Length != 0))
            {
                int rows = (Value.Length) * type;
                byData = new byte[rows];

                Buffer.BlockCopy(Value, 0, byData, 0, rows);
            }
        }
        public static void Int32ArrayConvertToByteArray(Int32[] Value, out byte[] byData)
        {
            int type = sizeof(Int32);
            byData = null;
            if ((Value != null) && (Value.Length != 0))
            {
                int rows = (Value.Length) * type;
                byData = new byte[rows];

                Buffer.BlockCopy(Value, 0, byData, 0, rows);
            }
        }
        public static void Int64ArrayConvertToByteArray(Int64[] Value, out byte[] byData)
        {
            int type = sizeof(Int64);
            byData = null;
            if ((Value != null) && (Value.Length != 0))
            {
                int rows = (Value.Length) * type;
                byData = new byte[rows];

                Buffer.BlockCopy(Value, 0, byData, 0, rows);
            }
        }
        public static void FloatArrayConvertToByteArray(float[] Value, out byte[] byData)
        {
            int type = sizeof(float);
            byData = null;
            if ((Value != null) && (Value.Length != 0))
            {
                int rows = (Value.Length) * type;
                byData = new byte[rows];

                // Floats are written as their raw IEEE 754 bits, which
                // ByteArrayConvertToFloatArray reads back unchanged.
                Buffer.BlockCopy(Value, 0, byData, 0, rows);
            }
        }
        public static void DoubleArrayConvertToByteArray(double[] Value, out byte[] byData)
        {
            int type = sizeof(double);
            byData = null;
            if ((Value != null) && (Value.Length != 0))
            {
                int rows = (Value.Length) * type;
                byData = new byte[rows];

                Buffer.BlockCopy(Value, 0, byData, 0, rows);
            }
        }
        #endregion




    }
}
