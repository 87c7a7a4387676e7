/*
 * Holds a device's identification and production values as plain integer properties with no
 * checks, so any int is accepted. Each field starts with a fixed default that stays visible until
 * a caller overwrites it, as tubemeter_Rev1.CreateStructureFromString does while reading a report.
 */
namespace MivoTix.TranslationClasses
{
    public class CDeviceInformations
    {
        /// <summary>
        /// These defaults are returned until a setter runs, so a caller that reads before any parse
        /// gets them rather than values from a device.
        /// </summary>
        private int m_FirmwareRevision = 100;
        private int m_HardwareRevision = 100;
        private int m_OsVersion = 100;
        private int m_SerialNumber = 1234;
        private int m_Flashcounter = 1;
        private int m_ProductionMonth = 5;
        private int m_ProductionYear = 6;

        public int FirmwareRevision
        {
            get { return m_FirmwareRevision; }
            set { m_FirmwareRevision = value; }
        }
        
        public int HardwareRevision
        {
            get { return m_HardwareRevision; }
            set { m_HardwareRevision = value; }
        }
        
        public int OsVersion
        {
            get { return m_OsVersion; }
            set { m_OsVersion = value; }
        }
        
        public int SerialNumber
        {
            get { return m_SerialNumber; }
            set { m_SerialNumber = value; }
        }
        
        public int Flashcounter
        {
            get { return m_Flashcounter; }
            set { m_Flashcounter = value; }
        }
        
        public int ProductionMonth
        {
            get { return m_ProductionMonth; }
            set { m_ProductionMonth = value; }
        }
        
        public int ProductionYear
        {
            get { return m_ProductionYear; }
            set { m_ProductionYear = value; }
        }
    }
}
