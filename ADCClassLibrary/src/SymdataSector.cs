/*
 * Collects symbol names for one named sector, then creates the sector under a connection and adds
 * each symbol to it in the order the names were added.
 */
using System.Collections.Generic;

namespace ADCClassLibrary
{
    public class SymdataSector
    {
        // events
        public event OnSymdataReadCompletedEvent SymdataReadCompleted;

        // private 
        private string m_szSectorName;
        private List<string> SymNameList = new List<string> { };

        public SymdataSector(string i_szSectorName)
        {
            m_szSectorName = i_szSectorName;
        }

        public void AddSymbol(string i_szSymbolName)
        {
            // Null or empty names are skipped, while duplicates are kept and sent once for each
            // time they were added.
            if (!string.IsNullOrEmpty(i_szSymbolName))
            {
                 SymNameList.Add(i_szSymbolName);
            }
        }

        public ADC_ErrorCode NewSymdataSector(string i_szConnectName)
        {
            ADC_ErrorCode Result = ADC_ErrorCode.ADC_SUCCESS;

            Result = (ADC_ErrorCode)ADCAPI.ADC_NewSymdataSector(i_szConnectName, m_szSectorName, SymdataReadCompleted);
            // Symbols are added only if the sector was created. The first failing symbol stops the
            // loop and its code is returned, and with no symbols the creation result is returned.
            if (Result == ADC_ErrorCode.ADC_SUCCESS)
            {
                for (int i = 0; i < SymNameList.Count; i++)
                {
                    Result = (ADC_ErrorCode)ADCAPI.ADC_AddSymbolToSector(i_szConnectName, m_szSectorName, SymNameList[i]);
                    if (Result != ADC_ErrorCode.ADC_SUCCESS)
                    {
                        break;
                    }
                }
            }
            return Result;
        }
    }
}
