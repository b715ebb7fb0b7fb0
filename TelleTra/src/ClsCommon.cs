/*
 * Shared definitions for the agent: limits and protocol names, configuration structs for the PLC
 * connection and each IoT protocol, the symbol and topic records, and static helpers for PLC
 * symbol values. A symbol value moves through the helpers in order: allocRawDataByType sizes a
 * buffer from the type id, getRawDataByType copies that many leading bytes from a read buffer into
 * it, and changeFormatToString renders the bytes as text. changeFormatToUint goes from text back
 * to a 32-bit pattern. typeIDToString and changeType_CodesysToSparkplug turn a type id into a
 * name, and Compare orders symbol names so that embedded numbers sort by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.Net;
using System.Text.RegularExpressions;

namespace TelleTra
{
    /// <summary>
    /// Has no instance fields; every member is a constant, a nested type or a static method, so
    /// nothing needs construction and the helpers share no state.
    /// </summary>
    public class ClsCommon
    {
        /*=============Constant parameter=============*/
        public const int TIME_REFRESH_SYMBOL = 1; // (Second) Refresh Symbol to PLC Connection Thread  
        public const int TIME_UPDATE_SYMBOL = 500;// (millisecond) Get Symbol from PLC Connection to Main Thread 
        public const int MAX_SCAN_DEVICE = 32;  //scan device max 
        public const int MAX_PLC_DEVICE = 64;   //PLC device max 
        public const int MAX_APPLICATION = 5;   //Max applications of a PLC
        public const int MAX_SYMBOLS = 10000;   //Max symbols of a projects application of a PLC
        public const int MAX_ARTI_SYMBOLS = 1000; //Max artificial symbols which is used to publis to MQTT Broker (aritificail symbol is neither read from PLC nor write from MQTT Broker)
        public const int MAX_SYMBOL_COUNT_PER_MQTT_TOPIC = 300; //Max symbol count included in a MQTT topic
        public const string NAME_MQTT = "MQTT";                 //Iot Protocol
        public const string NAME_DEVICE_ON_BI = "DeviceOn/BI";  //Iot Protocol. Import and export object files for DeviceOn/BI
        public const string NAME_WISEPAAS_DATAHUB = "WISE-PaaS/DataHub";  //Iot Protocol
        public const string NAME_WAMQTT = "WebAccess/SCADA";    //Iot Protocol
        public const string NAME_SPARKPLUG = "Sparkplug";       //Iot Protocol
        /*============================================*/
        /*=============Structure=============*/
        public struct PLCConfiguration
        {
            public bool PLC_Conn_ID_Mode;
            public string PLCName;
            public string PLCAddress;
            public string PLCUserName;
            public string PLCPassword;
            public uint UpdateRate;
        }

        public struct MQTTConfiguration
        {
            public bool EnMQTT;            
            public string brokerHostName;
            public int brokerPort;
            public string clientId;
            public byte willQosLevel;
            public bool cleanSession;
            public UInt16 keepAlivePeriod;
            public bool willRetain;
            public string willTopic;
            public string willMessage;
            public string UserName;
            public string Password;
            public bool secure;
            public bool verifySrvCert;
            public string strProtocol;
            public string caPath;
            public string cliPath;
            public string cliPwd;
            public int certtype;
            public int UpdateRate;
        }

        public struct MPlusConfiguration
        {
            public bool EnMPlus;
            public string MplusScadaID;
            public string MplusCredentialKey;
            public string MplusAPIUrl;
        }

        public struct DataHubConfiguration
        {
            public bool EnDataHub;
            public string DataHubNodeID;
            public string DataHubCredentialKey;
            public string DataHubAPIUrl;
        }

        public struct WAMQTTConfiguration
        {
            public bool EnWAMQTT;
            public string ProjectName;
            public string NodeName;
            public int Port;
            public string GroupID;
            public string brokerHostName;
            public int brokerPort;
            public string UserName;
            public string Password;
        }

        public struct SparkplugConfiguration
        {
            public bool EnSparkplug;
            public string brokerHostName;
            public int brokerPort;
            public string UserName;
            public string Password;
            public string clientId;

            public string groupID;
            public string edgenodeID;

            public bool secure;
            public bool verifySrvCert;
            public string strProtocol;
            public string caPath;
            public string cliPath;
            public string cliPwd;
            public int certtype;
        }

        /// <summary>
        /// A struct, so assigning an AgentConfig copies the flags and the nested configuration
        /// structs, but the List fields in the copy still refer to the same lists; use
        /// CustomTopicItem.Clone when topics must change independently.
        /// </summary>
        public struct AgentConfig
        {
            public bool Auto_start;
            public bool PLC_Conn_ID_Mode;

            public List<PLCConfiguration> PLCAry;    //PLC data
            public MQTTConfiguration MQTTCfg;        //MQTT

            public MPlusConfiguration MPlusCfg;      //MPlus
            public DataHubConfiguration DataHubCfg;  //De-DataHub
            public WAMQTTConfiguration WAMQTTCfg;    //webaccess MQTT
            public SparkplugConfiguration SparkplugCfg;

            //MQTT topic
            public List<CustomTopicItem> MQTTtopic;

            //Symbols
            public List<PubSubItem> MPlusplcsym;        //Symbol for MPlus
            public List<PubSubItem> DataHubplcsym;      //Symbol for De-DataHub
            public List<PubSubItem> WAMQTTplcsym;       //Symbol for WebAccess_MQTT
            public List<PubSubItem> Sparkplugplcsym;    //Symbol for Sparkplug
        }

        /// <summary>
        /// A reference type, so every list holding the same PubSubItem sees changes to its current
        /// value, raw buffer and flags.
        /// </summary>
        public class PubSubItem
        {
            public string sTopic;
            public string sPayload;
            public string sPLCName;
            public string sSymbolName;
            public string sFullSymbolName;
            public string sValueType;  //ex: BOOL, BYTE, DINT .....

            public string strCurrSymReadValue;      //Store Current value that get from PLC publish to IoT data hub (string format)
            public string strPrevPubValue;          //Store Previous value that get from PLC publish to IoT data hub (string format)
            public uint currSymReadValue;           //Store Current value that get from PLC publish to IoT data hub (unit format)
            public uint uiValueSize;                //Symbol value size
            public uint ulTypeId;                   //Symbol value type
            /// <summary>
            /// allocRawDataByType gives this buffer the length that getRawDataByType and
            /// changeFormatToString expect for the same ulTypeId.
            /// </summary>
            public byte[] rawData;                  //readValue as rawdata format      

            public bool isPub; //config as publish?
            public bool isSub; //config as subscribe?
            public bool isHit; //for aritificial symbol. Incase the symbol hit in any topic. Then needs to publish. If not, keep silent

            /// <summary>
            /// Clone PubSub
            /// </summary>
            public PubSubItem CloneSymbolConfig()
            {
                // Copies only the configuration fields; topic, payload, current and previous
                // values, size, type id, raw buffer and isHit keep their defaults in the clone.
                var result = new PubSubItem();
                result.sPLCName = this.sPLCName;
                result.sSymbolName = this.sSymbolName;
                result.sFullSymbolName = this.sFullSymbolName;
                result.sValueType = this.sValueType;
                result.isPub = this.isPub;
                result.isSub = this.isSub;
                return result;
            }
        }

        /// <summary>
        /// Clone copies the flags and strings, and gives the copy its own list of newly created
        /// symbols.
        /// </summary>
        public class CustomTopicItem
        {
            public bool isPub; //Publish daTa
            public bool isSub; //Subscribe Data

            public string sTopic;               //Mqtt Publish Topic
            public string sPayload;             //Mqtt Payload
            public string sExtendPayload;       //Payload+
            public List<PubSubItem> Syms;        //Symbol ID
            
            public CustomTopicItem Clone()
            {
                var result = new CustomTopicItem();
                result.isPub = this.isPub;
                result.isSub = this.isSub;
                result.sTopic = this.sTopic;
                result.sPayload = this.sPayload;
                result.sExtendPayload = this.sExtendPayload;
                
                // A null symbol list stays null in the clone rather than becoming an empty list.
                if(Syms == null)
                {
                    result.Syms = Syms;
                }
                else
                {
                    // Each symbol is copied through CloneSymbolConfig, so the cloned topic shares
                    // no PubSubItem with this one but loses their read values; a null element in
                    // Syms would throw here.
                    result.Syms = new List<PubSubItem>();
                    for(int i = 0; i < Syms.Count; i++)
                    {
                        result.Syms.Add(Syms[i].CloneSymbolConfig());
                    }
                }
                return result;
            }

        }

        //Store read handle & state
        public struct PLCState
        {
            public UInt32 plchandle;
            public AltaDor.PlcLibrary.PLC_HANDLER_STATE plcState;
        }
        /*===================================*/

        /// <summary>
        /// Allocate local data space
        /// </summary>
        /// <typeparam name="dst">byte[]</typeparam>
        public static void allocRawDataByType(UInt32 typeID, out byte[] dst)
        {
            // Starts as an empty array, so an unlisted type id gives a zero-length buffer and
            // never null; getRawDataByType and changeFormatToString then do nothing with it.
            dst = new byte[0];
            switch ((int)typeID )
            {
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_BOOL:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_BYTE:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_USINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_SINT:
                    dst = new byte[1];
                    break;

                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_UINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_INT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_WORD:
                    dst = new byte[2];
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_DINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_UDINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_DWORD:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_REAL:
                    dst = new byte[4];
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LREAL:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_ULINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LWORD:
                    dst = new byte[8];
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_STRING:
                    // STRING always gets a fixed 256-byte buffer, whatever the declared string
                    // length.
                    dst = new byte[256];
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Get rawdata from read buffer
        /// </summary>
        /// <typeparam name="src">Source read buffer data, dst: local data space</typeparam>
        public static void getRawDataByType(byte[] src, byte[] dst, UInt32 typeID)
        {
            int len = dst.Length;
            // A null source leaves dst as it was, so the previous value stays in place.
            if (src == null) return;

            switch ((int)typeID)
            {
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_BOOL:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_BYTE:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_USINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_SINT:
                    // Each case returns without copying when dst is shorter than the type's width,
                    // so a buffer sized for another type is never overrun; src must hold at least
                    // that width or Array.Copy throws ArgumentException.
                    if (len < 1) return;
                    Array.Copy(src, 0, dst, 0, 1);
                    break;

                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_UINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_INT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_WORD:
                    if (len < 2) return;
                    Array.Copy(src, 0, dst, 0, 2);
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_DINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_UDINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_DWORD:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_REAL:
                    if (len < 4) return;
                    Array.Copy(src, 0, dst, 0, 4);
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LREAL:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_ULINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LWORD:
                    if (len < 8) return;
                    Array.Copy(src, 0, dst, 0, 8);
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_STRING:
                    // Strings copy the full 256 bytes, so the read buffer must be at least that
                    // long.
                    if (len < 256) return;
                    Array.Copy(src, 0, dst, 0, 256);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Change raw data format to string
        /// </summary>
        /// <typeparam name="rawData">Local raw data, typeID: symbol typename</typeparam>
        /// <returns>change result in string</returns>
        public static string changeFormatToString(byte[] rawData, UInt32 typeID)
        {
            // Stays empty for a null buffer or an unlisted type id, so callers cannot tell those
            // apart from an empty string value.
            string result = "";

            if (rawData == null) return result;
            switch ((int)typeID)
            {
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_BOOL:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_BYTE:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_USINT:
                    // BOOL is shown as the byte's number, so true read as 1 becomes "1" rather
                    // than "True".
                    result = rawData[0].ToString();
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_UINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_WORD:
                    // BitConverter reads in the machine's byte order; on a little-endian host the
                    // bytes 0x34, 0x12 give 4660.
                    result = BitConverter.ToUInt16(rawData, 0).ToString();
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_UDINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_DWORD:
                    result = BitConverter.ToUInt32(rawData, 0).ToString();
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_ULINT:
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LWORD:
                    result = BitConverter.ToUInt64(rawData, 0).ToString();
                    break;

                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_SINT:
                    // The byte is reinterpreted as signed, so 0xFF becomes "-1" where the BYTE
                    // case would give "255".
                    result = ((sbyte)(rawData[0])).ToString();
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_INT:
                    result = BitConverter.ToInt16(rawData, 0).ToString();
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_DINT:
                    result = BitConverter.ToInt32(rawData, 0).ToString();
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LINT:
                    result = BitConverter.ToInt64(rawData, 0).ToString();
                    break;

                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LREAL:
                    // Formatted with the current culture, so the decimal separator follows the
                    // machine's locale.
                    result = BitConverter.ToDouble(rawData, 0).ToString();
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_REAL:
                    // G10 keeps up to ten significant digits, so 1.5f prints as "1.5"; the current
                    // culture's decimal separator applies here too.
                    result = BitConverter.ToSingle(rawData, 0).ToString("G10");
                    break;
                case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_STRING:
                    // Decodes as UTF-8 and keeps the text before the first NUL, so "ABC" followed
                    // by zero bytes gives "ABC"; a buffer with no NUL is returned whole.
                    string[] tmp = Encoding.UTF8.GetString(rawData).Split('\0');
                    result = tmp[0];
                    break;
                default:
                    break;
            }
            return result;
        }

        //******************************************************************//
        /// <summary>
        /// Change raw data format to uint
        /// </summary>
        /// <typeparam name="rawData">Local raw data, typeID: symbol typename</typeparam>
        /// <returns>change result in uint</returns>
        public static uint changeFormatToUint(string rawData, uint typeID)
        {
            // Returns 0 for unlisted types and for any parse failure, which is the same as a
            // genuine zero value.
            uint result = 0;
            try
            {
                switch ((int)typeID)
                {
                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_BOOL:
                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_BYTE:
                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_USINT:
                        result = uint.Parse(rawData);
                        break;
                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_UINT:
                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_WORD:
                        result = uint.Parse(rawData);
                        break;
                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_UDINT:
                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_DWORD:
                        result = uint.Parse(rawData);
                        break;


                    // Only the low byte is set, so the result holds the 8-bit pattern: "-1" gives
                    // sbyte -1, byte 0xFF, bytes {0xFF,0,0,0}, and 255 on a little-endian host.
                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_SINT:
                        sbyte b_sint = sbyte.Parse(rawData);
                        byte[] arr1 = new byte[4];
                        arr1[0] = (byte)b_sint;
                        result = BitConverter.ToUInt32(arr1, 0);
                        break;
                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_INT:
                        // Keeps the 16-bit two's-complement pattern: "-2" gives bytes 0xFE, 0xFF
                        // and so 65534.
                        Int16 b_int = Int16.Parse(rawData);
                        result = BitConverter.ToUInt16(BitConverter.GetBytes(b_int), 0);
                        break;
                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_DINT:
                        // Reinterprets the signed value as unsigned: "-1" gives 4294967295.
                        Int32 b_dint = Int32.Parse(rawData);
                        result = BitConverter.ToUInt32(BitConverter.GetBytes(b_dint), 0);
                        break;


                    case (int)AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_REAL:
                        // Stores the IEEE 754 bit pattern rather than the number, so "1.0" gives
                        // 0x3F800000, which is 1065353216; parsing uses the current culture.
                        float real = float.Parse(rawData);
                        result = BitConverter.ToUInt32(BitConverter.GetBytes(real), 0);
                        break;

                    // LREAL, the 64-bit integer types and STRING do not fit a uint and fall here,
                    // so they return 0.
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                // Catches every parse error, including format, overflow and null input, and turns
                // each into 0.
                result = 0;
            }

            return result;
        }
        //******************************************************************//



        /// <summary>
        /// Validate IP Adress
        /// </summary>
        public static string GetValidatedIP(string ipStr)
        {
            string result = string.Empty;
            IPAddress address;
            if (IPAddress.TryParse(ipStr, out address))
            {
                if (address.ToString() == ipStr) result = address.ToString();
            }
            return result;
        }

        /// <summary>
        /// Returns the last '_' segment of the enum name, so DATATYPE_DINT gives "DINT". An id with
        /// no enum name prints as a number, which is returned whole.
        /// </summary>
        public static string typeIDToString(UInt32 typeID)
        {
            string result = "";
            // The cast from uint to the enum never throws, so ids with no enum name still reach
            // Split.
            string[] tmp = ((AltaDor.PlcLibrary.PlcTypeClass)typeID).ToString().Split('_');
            result = tmp[tmp.Length - 1];
            return result;
        }

        public static string chkTableCellValieToString(object cell)
        {
            string result = "";
            if (cell == null)
                result = "";
            else
               result= cell.ToString();
            return result;
        }

        /// <summary>
        /// Maps each listed type to the Sparkplug type name of the same width and sign, e.g. DINT
        /// (4 bytes signed) to "Int32"; unlisted types give an empty string.
        /// </summary>
        public static string changeType_CodesysToSparkplug(AltaDor.PlcLibrary.PlcTypeClass typeID)
        {

            string result = "";

            switch (typeID)
            {
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_BOOL:
                    result = "Boolean";
                    break;
                //*******************************************************************************
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_BYTE:
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_USINT:
                    result = "UInt8";
                    break;
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_UINT:
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_WORD:
                    result = "UInt16";
                    break;
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_UDINT:
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_DWORD:
                    result = "UInt32";
                    break;
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_ULINT:
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LWORD:
                    result = "UInt64";
                    break;
                //*******************************************************************************
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_SINT:
                    result = "Int8";
                    break;
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_INT:
                    result = "Int16";
                    break;
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_DINT:
                    result = "Int32";
                    break;
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LINT:
                    result = "Int64";
                    break;

                //*******************************************************************************
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_LREAL:
                    result = "Double";
                    break;
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_REAL:
                    result = "Float";
                    break;
                case AltaDor.PlcLibrary.PlcTypeClass.DATATYPE_STRING:
                    result = "String";
                    break;
                default:
                    break;
            }
            return result;
        }
        //*******************************************************************************


        /*=================Sort plc symbols=================*/

        /// <summary>
        /// Sort
        /// </summary>
        /// <param name="x">string x</param>
        /// <param name="y">string y</param>
        /// <returns></returns>
        public static int Compare(string x, string y)
        {
            // Natural ordering for symbol names: x and y must be non-null, and a digit run is
            // compared as an int. Example "Var9" vs "Var12": indices 0 to 2 match on letters so
            // beginning is 3, index 3 differs, so both tails start at 3; the numbers 9 and 12
            // compare and "Var9" sorts first.
            int result; 
            // Only the shared length is scanned, so a name that is a prefix of the other stops the
            // loop at its end.
            int size = Math.Min(x.Length, y.Length);
            int beginning = 0;
            result = 0;
            for (; result < size; result++)
            {
                if (x[result] == y[result])
                {
                    // beginning marks the position after the last matching non-digit, so it never
                    // lands inside a digit run.
                    if (char.IsDigit(x[result]) != true) beginning = result + 1;
                }
                if (x[result] != y[result]) break;
            }
            // Backs up to the start of a digit run the common prefix ended in: "a12" vs "a13"
            // breaks at 2 but restarts at 1, so 12 and 13 are compared whole instead of "2" and
            // "3".
            if (beginning != result) result = beginning;
            // Finds the first digit run in each tail; with no run, Index is 0 and Value is empty.
            Regex regex = new Regex(@"\d+");
            string xx = x.Substring(result);
            string yy = y.Substring(result);
            Match xmatch = regex.Match(xx);
            Match ymatch = regex.Match(yy);
            bool isxmatch = xmatch.Success;
            bool isymatch = ymatch.Success;
            string valuex = xmatch.Value;
            string valuey = ymatch.Value;
            int indexx = xmatch.Index;
            int indexy = ymatch.Index;
            // The text before each digit run, counted from the start of the whole name, so the
            // shared prefix is included.
            string restx = x.Substring(0, indexx + result);
            string resty = y.Substring(0, indexy + result);
            // Culture-sensitive comparison of the leading text.
            if (string.Compare(restx, resty) == 0)
            {
                // Same leading text and both have numbers: compare as int, then equal numbers by the
                // text after them. Leading zeros drop out, so "a01" and "a1" compare equal.
                if (isxmatch & isymatch)
                {
                    // A digit run beyond int range makes int.Parse throw OverflowException.
                    int number = int.Parse(valuex).CompareTo(int.Parse(valuey));
                    // Equal numbers move on to the text after each run, compared by the same
                    // rules.
                    return number != 0 ? number : Compare(x.Substring(result + indexx + valuex.Length), y.Substring(result + indexy + valuey.Length));
                }
                else return x.CompareTo(y);
            }
            else
            {
                // Different leading text before both numbers: order by that text alone; otherwise
                // the whole names are compared.
                if (isxmatch & isymatch) return restx.CompareTo(resty);
                else return x.CompareTo(y);
            }

        }
    }
}
