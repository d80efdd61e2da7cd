/*
 * Maps installer properties to registry value names and loads that mapping from an XML file. Each
 * WebInstallKeyItem pairs a registry value name with a property name and an access mode.
 * WebInstallXmlParse.Deserialize reads a document shaped like its own class through XmlSerializer
 * and appends the items it finds to WebInstallKeyList. If reading or converting the XML throws, it
 * appends the same twelve read-and-write pairs that WebInstallItemDefaultList builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Evdelix.Runtime.Serializable
{
     /// <summary>
     /// Each member has an explicit XmlEnum name, so the XML text for ReadAndWrite is "All", not
     /// the member name. Read is the zero value, which an item keeps when no AccessMode is set.
     /// </summary>
     public enum WebInstallAccessMode
        {
            [XmlEnum(Name = "Read")]
            Read,

            [XmlEnum(Name = "Write")]
            Write,

            [XmlEnum(Name = "All")]
            ReadAndWrite = 2,

            /// <summary>
            /// The item is neither read nor written (InstallFromWebSetRegistry skips it).
            /// </summary>
            [XmlEnum(Name = "None")]
            NONE = 3
        }

      public class WebInstallKeyItem
    {
        private string regName;
        private string propertyName;
        /// <summary>
        /// Stays Read, the enum's zero value, when the parameterless constructor is used and no
        /// AccessMode attribute is read.
        /// </summary>
        private WebInstallAccessMode accessMode;

        public WebInstallKeyItem(string regname, string propname, WebInstallAccessMode accessmode)
        {
            regName = regname;
            propertyName = propname;
            accessMode = accessmode;
        }


        /// <summary>
        /// XmlSerializer uses this parameterless constructor to build each item before it sets the
        /// attributes it finds. Any attribute it does not find leaves its field null or Read.
        /// </summary>
        public WebInstallKeyItem()
        {
        }

        [XmlAttribute("RegName")]
        public string RegName
        {
            get { return regName; }
            set { regName = value; }
        }

        [XmlAttribute("PropertyName")]
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }

        [XmlAttribute("AccessMode")]
        public WebInstallAccessMode AccessMode
        {
            get { return accessMode; }
            set { accessMode = value; }
        }
    }

          public class WebInstallItemDefaultList
    {
       /// <summary>
       /// Each new instance fills its own list in the constructor, so changing one instance's list
       /// does not affect another's.
       /// </summary>
       public List<WebInstallKeyItem> DefaultList = new List<WebInstallKeyItem>();
       public WebInstallItemDefaultList()
       {

           DefaultList.Add(new WebInstallKeyItem("WebInstallCdPath", "PreviousCDLocation", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallCdArgs", "CdArguments", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallerLCID", "SpecificLCID", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallerTargetDir", "TARGETDIR", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallerRegLevel", "RegistrationLevel", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallerStatCollection", "StatisticsCollection", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallerIsnlType", "InstallationType", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallerPrnSelection", "PrinterSelection", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallerSelHC", "IsHomeCenterSelected", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallerSelOCR", "IsOCRSelected", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallerSelLegDrv", "IsLegacyDriverSelected", WebInstallAccessMode.ReadAndWrite));
           DefaultList.Add(new WebInstallKeyItem("WebInstallerPreProductVerion", "PreviousProductVerion", WebInstallAccessMode.ReadAndWrite));
       }
    }

    public class WebInstallXmlParse
    {
        /// <summary>
        /// Every Deserialize call appends to this list and nothing clears it, so loading twice
        /// holds each entry twice.
        /// </summary>
        private List<WebInstallKeyItem> webInstallKeyList = new List<WebInstallKeyItem>();


        public WebInstallXmlParse()
        {


        }

        public List<WebInstallKeyItem> WebInstallKeyList
        {
            get { return webInstallKeyList; }
            set { webInstallKeyList = value; }
        }

        /// <summary>
        /// The stream is opened before the try block, so an error opening the file, such as a
        /// missing path, reaches the caller and no default items are added. FileShare.ReadWrite
        /// lets the file open while another process holds it open for writing.
        /// </summary>
        public void Deserialize(string filePath)
        {
            Stream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            try
            {
                // The serializer expects a root element named WebInstallXmlParse. It holds a
                // WebInstallKeyList element whose WebInstallKeyItem children carry RegName,
                // PropertyName and AccessMode attributes.
                XmlSerializer serializer = new XmlSerializer(typeof(WebInstallXmlParse));
                WebInstallXmlParse webParseList = (WebInstallXmlParse)serializer.Deserialize(fileStream);


                // Items are copied from the temporary instance instead of replacing the list, so
                // entries already present are kept. A well-formed file with no items adds nothing
                // and does not bring in the defaults.
                foreach (WebInstallKeyItem tempItem in webParseList.WebInstallKeyList)
                {
                    this.WebInstallKeyList.Add(tempItem);
                }
            }
            catch (Exception)
            {
                // Any exception inside the try lands here, such as malformed XML or AccessMode
                // text other than Read, Write, All or None. The twelve entries are the same, in
                // the same order, as in WebInstallItemDefaultList, and they are added after
                // whatever the list already held.
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallCdPath", "PreviousCDLocation", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallCdArgs", "CdArguments", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallerLCID", "SpecificLCID", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallerTargetDir", "TARGETDIR", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallerRegLevel", "RegistrationLevel", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallerStatCollection", "StatisticsCollection", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallerIsnlType", "InstallationType", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallerPrnSelection", "PrinterSelection", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallerSelHC", "IsHomeCenterSelected", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallerSelOCR", "IsOCRSelected", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallerSelLegDrv", "IsLegacyDriverSelected", WebInstallAccessMode.ReadAndWrite));
                this.WebInstallKeyList.Add(new WebInstallKeyItem("WebInstallerPreProductVerion", "PreviousProductVerion", WebInstallAccessMode.ReadAndWrite));
            }
            finally
            {
                // Closing in finally releases the file whether deserialization succeeded or fell
                // back to the defaults.
                fileStream.Close();
            }
        }
    }
}
