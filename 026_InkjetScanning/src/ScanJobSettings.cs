/*
 * Holds the options of one scan job as plain settable properties, with no validation or behaviour.
 * Of these, NorderixHelper reads only ScanType.
 */
using System.Drawing;

namespace Inkjet.Scanning
{
    public class ScanJobSettings
    {
        //创建或修改扫描任务时输入的参数
        private ScanMode m_ScanMode;
        /// <summary>
        /// With the Color default, both NorderixHelper conversions leave pixels unchanged. Only
        /// Gray or ColorDetails cause a rewrite.
        /// </summary>
        private ScanType m_ScanType = ScanType.Color;
        /// <summary>
        /// Unlike the other flags, this one and PerfectPage start as true.
        /// </summary>
        private bool m_DetectMultiplePictures = true;
        private bool m_PerfectPage = true;
        private bool m_IsPuma2400Raw;

        public ScanJobSettings()
        {
        }

        #region properties

        public ScanType ScanType
        {
            set { m_ScanType = value; }
            get { return m_ScanType; }
        }        
        
        public ScanMode ScanMode
        {
            set { m_ScanMode = value; }
            get { return m_ScanMode; }
        }



        public int Resolution { set; get; }

        public bool DetectMultiplePictures
        {
            set { m_DetectMultiplePictures = value; }
            get { return m_DetectMultiplePictures; }
        }

        public bool PerfectPage
        {
            set { m_PerfectPage = value; }
            get
            {
                return m_PerfectPage;
            }
        }

        public bool IsPuma2400Raw
        {
            set { m_IsPuma2400Raw = value; }
            get { return m_IsPuma2400Raw; }
        }
        public bool AdfDuplex { set; get; }

        public ScanSource PaperSource { set; get; }

        public string DeviceIP { set; get; }

        public string DriverID { set; get; }

        public string SerialNum { set; get; }

        public string PrinterName { set; get; }

        #endregion
    }
}
