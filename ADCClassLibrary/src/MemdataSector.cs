/*
 * Holds the name, start address and item count of one memory sector and registers it under a given
 * connection, passing along the read handler attached at that moment.
 */
namespace ADCClassLibrary
{
    public class MemdataSector
    {
        private string m_szSectorName;
        private string m_szMemStartAddress;
        private int m_iTotal;

        public event OnMemdataReadCompletedEvent MemdataReadCompleted;

        public MemdataSector(string i_szSectorName, string i_szMemStartAddress, int i_iTotal)
        {
            m_szSectorName = i_szSectorName;
            m_szMemStartAddress = i_szMemStartAddress;
            m_iTotal = i_iTotal;
        }
        public ADC_ErrorCode NewMemdataSector(string i_szConnectName)
        {
            return (ADC_ErrorCode)ADCAPI.ADC_NewMemdataSector(i_szConnectName, m_szSectorName, m_szMemStartAddress, m_iTotal, MemdataReadCompleted);
        }
    }
}
