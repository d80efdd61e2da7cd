using System;
using System.Collections;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;



namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds a payload which is sent within a ReportDeviceSelection report.
	/// It contains a collection of device items.
	/// </summary>
	public class ReportDeviceSelectionArgs
	{
		private int         m_iCount;
	   	private int         m_iIndex;
		private int[]         m_iDeviceSelection;
	   	private string[]    m_strName;
	   	private string[]    m_strModel;
		private string[]	m_strSerialNumber;
		private string[]    m_strConnection;

		/// <summary>
		/// This constructor allows the callers to initialize all internal
		/// values with an ArrayList of XTI Arguments.
		/// </summary>
		/// <param name="a_arraylistArgs">Reference to an ArrayList
        /// of Argument objects that provide the values
        /// to initialize member variables</param>
        public ReportDeviceSelectionArgs(ArrayList a_arraylistArgs)
        {
            // Parsing happens in the constructor, so a malformed report throws here and no object
            // is produced.
            Parse(a_arraylistArgs);
        }	// end constructor

		private void Parse(ArrayList a_arraylistArgs)
        {
            if (a_arraylistArgs == null)
            {
                Log.WriteMessage("Null argument: a_arraylistArgs");
                throw new ArgumentNullException();
            }

			// m_iCount holds the index of the current device while parsing, and -1 until the first
			// "deviceselection"; after parsing it is turned into a count.
			m_iCount = -1;
		   	// At most 64 devices are held; all five arrays must keep the same length.
		   	m_iDeviceSelection = new int[64];
		   	m_strName = new string[64];
		   	m_strModel = new string[64];
		   	m_strSerialNumber = new string[64];
		   	m_strConnection = new string[64];


            foreach (Argument arg in a_arraylistArgs)
            {   
                switch (arg.Name)
                {
					case "deviceselection":
					{
                        // The check comes before the increment, so a 65th "deviceselection" throws
                        // ArgumentException instead of IndexOutOfRangeException.
                        if (m_iCount + 1 >= m_iDeviceSelection.Length)
                        {
                            Log.WriteMessage("Too many arguments: " + arg.Name);
                            throw new ArgumentException();
                        }
                    	m_iCount++;
						// Int32.Parse throws FormatException on non-numeric text and
						// ArgumentNullException on a null value.
						m_iDeviceSelection[m_iCount] = Int32.Parse(arg.Value);
						break;
					}
                    case "text":
                    {
                        CheckDeviceIndex(arg.Name);
						// Each detail goes to the most recent "deviceselection"; a repeat
						// overwrites the previous value and a missing one stays null.
						m_strName[m_iCount] = arg.Value;
						break;
                    }
                    case "model":
                    {
                        CheckDeviceIndex(arg.Name);
						m_strModel[m_iCount] = arg.Value;
                        break;
                    }
                    case "serialnumber":
                    {
                        CheckDeviceIndex(arg.Name);
						m_strSerialNumber[m_iCount] = arg.Value;
                        break;
                    }
                    case "connection":
                    {
                        CheckDeviceIndex(arg.Name);
						m_strConnection[m_iCount] = arg.Value;
                        break;
                    }
                    default:
                    {
                        Log.WriteDebugMessage("Unexpected argument: " + arg.Name);
                        break;
                    }
                }
			}	// end foreach item

            // A report with no "deviceselection" is rejected even if it carries other arguments.
            if (m_iCount == -1)
            {
                Log.WriteMessage("Missing arguments");
                throw new ArgumentException();
            }

			// Turns the last index into a count: three devices leave index 2, so Count becomes 3.
			m_iCount++;

		}	// end Parse() method

		/// <summary>
		/// Throws if a device detail comes before any "deviceselection", which would otherwise
		/// index the arrays with -1.
		/// </summary>
		private void CheckDeviceIndex(string a_strName)
		{
			if (m_iCount < 0)
			{
				Log.WriteMessage("Argument before deviceselection: " + a_strName);
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Property for index
		/// </summary>
		public int Index
		{
			get {return m_iIndex; }
			set {m_iIndex = value; }
		}

		/// <summary>
		/// Property for number
		/// </summary>
		public int Count
		{
			get {return m_iCount; }
			set {m_iCount = value; }
		}

		/// <summary>
		/// Property for DeviceSelection
		/// </summary>
		public int DeviceSelection
		{
			// The device-specific properties read and write the slot at Index; Index is not
			// range-checked, so it must stay below 64, and slots at or past Count hold defaults.
			get {return m_iDeviceSelection[m_iIndex]; }
			set {m_iDeviceSelection[m_iIndex] = value; }
		}

		/// <summary>
		/// Property for name
		/// </summary>
        public string Name
		{
			get {return m_strName[m_iIndex]; }
			set {m_strName[m_iIndex] = value; }
		}

		/// <summary>
		/// Property for model
		/// </summary>
        public string Model
		{
			get {return m_strModel[m_iIndex]; }
			set {m_strModel[m_iIndex] = value; }
		}

		/// <summary>
		/// Property for serialnumber
		/// </summary>
        public string SerialNumber
		{
			get {return m_strSerialNumber[m_iIndex]; }
			set {m_strSerialNumber[m_iIndex] = value; }
		}

		/// <summary>
		/// Property for Connection
		/// </summary>
        public string Connection
		{
			get {return m_strConnection[m_iIndex]; }
			set {m_strConnection[m_iIndex] = value; }
		}
	}	// end ReportDeviceSelectionArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
