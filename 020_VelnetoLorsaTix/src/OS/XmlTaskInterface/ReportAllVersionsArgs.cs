/*
 * Reads version strings from a flat name/value argument list into six properties: driver, ADF and
 * flatbed firmware, ADF and flatbed "hippo", and a combined "allversions" string. Parse runs in
 * the constructor: it clears every property, then assigns each recognised argument, which may
 * appear at most once and must carry a value. Input is valid either when "allversions" is present
 * or when all five individual versions are present. Unknown names are logged and ignored.
 */
using System;
using System.Collections;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class ReportAllVersionsArgs
    {
        public ReportAllVersionsArgs(ArrayList a_arraylistArgs)
        {
            Parse(a_arraylistArgs);
        }

        private void Parse(ArrayList a_arraylistArgs)
        {
            // Clearing first means any version not supplied reads as null afterwards.
            DriverVersion = null;
            FirmwareVersionAdf = null;
            FirmwareVersionFlatbed = null;
            HippoVersionAdf = null;
            HippoVersionFlatbed = null;
            AllVersions = null;

            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

            bool blDriverVersionSeen = false;
            bool blFirmwareVersionAdfSeen = false;
            bool blFirmwareVersionFlatbedSeen = false;
            bool blHippoVersionAdfSeen = false;
            bool blHippoVersionFlatbedSeen = false;
            bool blVersionsSeen = false;

            // Unlike the item-building parsers, nothing resets here: every name counts once for
            // the whole list, so any second occurrence throws.
            foreach (Argument arg in a_arraylistArgs)
            {
                switch (arg.Name)
                {
                    case "driver":
                        if (blDriverVersionSeen == true)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else if (arg.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else
                        {
                            DriverVersion = arg.Value;
                            blDriverVersionSeen = true;
                        }
                        break;
                    case "firmwareadf":
                        if (blFirmwareVersionAdfSeen == true)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else if (arg.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else
                        {
                            FirmwareVersionAdf = arg.Value;
                            blFirmwareVersionAdfSeen = true;
                        }
                        break;
                    case "firmwareflatbed":
                        if (blFirmwareVersionFlatbedSeen == true)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else if (arg.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else
                        {
                            FirmwareVersionFlatbed = arg.Value;
                            blFirmwareVersionFlatbedSeen = true;
                        }
                        break;
                    case "hippoadf":
                        if (blHippoVersionAdfSeen == true)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else if (arg.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else
                        {
                            HippoVersionAdf = arg.Value;
                            blHippoVersionAdfSeen = true;
                        }
                        break;
                    case "hippoflatbed":
                        if (blHippoVersionFlatbedSeen == true)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else if (arg.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else
                        {
                            HippoVersionFlatbed = arg.Value;
                            blHippoVersionFlatbedSeen = true;
                        }
                        break;
                    // When "allversions" is present, any individual versions in the same list are
                    // still stored, not discarded.
                    case "allversions":
                        if (blVersionsSeen == true)
                        {
                            Log.WriteMessage("Argument repeated: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else if (arg.Value == null)
                        {
                            Log.WriteMessage("Missing argument value: " + arg.Name);
                            throw new ArgumentException();
                        }
                        else
                        {
                            AllVersions = arg.Value;
                            blVersionsSeen = true;
                        }
                        break;

                    default:
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                }
            }

            // With "allversions" present, the individual entries become optional:
            // "allversions=..." alone passes and leaves the other five null. Without it all five
            // are required, so "driver, firmwareadf" alone throws.
            if (blVersionsSeen == true)
            {
                // Do nothing
            }
            else if (blDriverVersionSeen == false  ||  blFirmwareVersionAdfSeen == false  ||  blFirmwareVersionFlatbedSeen == false  ||  blHippoVersionAdfSeen == false  ||  blHippoVersionFlatbedSeen == false)
            {
                Log.WriteMessage("Missing arguments");
                throw new ArgumentException();
            }
        }

        private string m_strDriverVersion;
        public string DriverVersion
        {
            get { return m_strDriverVersion; }
            set { m_strDriverVersion = value; }
        }

        private string m_strFirmwareVersionAdf;
        public string FirmwareVersionAdf
        {
            get { return m_strFirmwareVersionAdf; }
            set { m_strFirmwareVersionAdf = value; }
        }

        private string m_strFirmwareVersionFlatbed;
        public string FirmwareVersionFlatbed
        {
            get { return m_strFirmwareVersionFlatbed; }
            set { m_strFirmwareVersionFlatbed = value; }
        }

        private string m_strHippoVersionAdf;
        public string HippoVersionAdf
        {
            get { return m_strHippoVersionAdf; }
            set { m_strHippoVersionAdf = value; }
        }

        private string m_strHippoVersionFlatbed;
        public string HippoVersionFlatbed
        {
            get { return m_strHippoVersionFlatbed; }
            set { m_strHippoVersionFlatbed = value; }
        }

        private string m_strAllVersions;
        public string AllVersions
        {
            get { return m_strAllVersions; }
            set { m_strAllVersions = value; }
        }
    }
}
