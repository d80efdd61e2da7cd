/*
 * Converts between flat lists of Argument name/value pairs and typed argument objects, in two
 * directions. Classes built from an ArrayList run a private Parse from the constructor, which
 * resets their properties, logs and throws ArgumentNullException for a null list, and reads each
 * Argument by name. In most of these parsers a repeated name, a null value where one is needed, or
 * a missing required name is logged and raised as ArgumentException, while unknown names are only
 * logged at debug level. Classes with a parameterless constructor go the other way: callers set
 * properties and ToArgs emits one Argument per non-null value. EnumItem and LabelItem are plain
 * holders that print in brace form.
 */
using System;
using System.Collections;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// Turns every incoming argument into a ValueItem, whatever its name, so there is no required
	/// set, no repeat check and no name filtering.
	/// </summary>
	public class ReportSimulationArgs
	{
		private ArrayList m_arraylistSimulationItems;

		public ReportSimulationArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}

		/// <summary>
		/// An empty list is accepted and yields an empty SimulationItems; duplicate names produce
		/// duplicate items in input order.
		/// </summary>
		private void Parse(ArrayList a_arraylistArgs)
		{
			// The list is created before the null check, so SimulationItems is never left null by
			// a successful parse.
			SimulationItems = new ArrayList();

			if (a_arraylistArgs == null)
			{
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}

			// The foreach casts each element to Argument, so any element of another type throws
			// InvalidCastException partway through the loop.
			foreach (Argument o_argument in a_arraylistArgs)
			{
				SimulationItems.Add(new Velneto.LorsaTix.OS.XmlTaskInterface.ValueItem(o_argument.Name, o_argument.Value, null));
			}
		}

		public ArrayList SimulationItems
		{
			get { return m_arraylistSimulationItems; }
			set { m_arraylistSimulationItems = value; }
		}
	}

	/// <summary>
	/// Reads a stream of arguments as groups of three ("id", "value", "text"), each complete group
	/// becoming one ValueItem in InquiryItems.
	/// </summary>
	public class ReportSimulationInquiryArgs
	{
		private ArrayList m_arraylistInquiryItems;

		public ReportSimulationInquiryArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}

		private void Parse(ArrayList a_arraylistArgs)
		{
			InquiryItems = new ArrayList();

			if (a_arraylistArgs == null)
			{
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}

			// These flags track only the group being built, not the whole list, and are cleared
			// each time a group completes.
			bool foundID = false;
			bool foundValue = false;
			bool foundText = false;

			// The ValueItem being filled for the current group; it is only added once all three of
			// its parts have arrived.
			ValueItem valueItem = new ValueItem();

			// Within a group the three names may come in any order. For example id=a, text=x,
			// value=1, value=2, id=b, text=y gives two items: (a,1,x) and (b,2,y).
			foreach (Argument o_argument in a_arraylistArgs)
			{
				switch (o_argument.Name)
				{
					case "id":
						// A repeat is only detected inside the current group: id=a, id=b throws
						// here, but id=a, value=1, text=x, id=b is legal because the flags were
						// cleared in between.
						if (foundID)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							valueItem.ID = o_argument.Value;
							foundID = true;
						}
						break;

					case "value":
						if (foundValue)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							valueItem.Value = o_argument.Value;
							foundValue = true;
						}
						break;

					case "text":
						if (foundText)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							valueItem.Text = o_argument.Value;
							foundText = true;
						}
						break;

					// Unknown names neither throw nor close a group, so they may appear between
					// the parts of one group.
					default:
						Log.WriteDebugMessage("Unexpected argument: " + o_argument.Name);
						break;
				}
				// The check runs after every argument, so a group is closed as soon as its third
				// part arrives and the next argument starts a new group.
				if (foundID && foundValue && foundText)
				{
					InquiryItems.Add(valueItem);
					foundID = false;
					foundValue = false;
					foundText = false;
					// A fresh instance is needed because the previous one is now held by
					// InquiryItems; reusing it would overwrite the stored item.
					valueItem = new ValueItem();
				}
			}

			// A trailing partial group, such as id=a, value=1 with no text, fails here. An empty
			// list leaves InquiryItems empty without error.
			if (foundID || foundValue || foundText)
			{
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}

		public ArrayList InquiryItems
		{
			get { return m_arraylistInquiryItems; }
			set { m_arraylistInquiryItems = value; }
		}
	}

	/// <summary>
	/// Collects the values of all "id" arguments into Models, in input order.
	/// </summary>
	public class ReportSimulationModelsArgs
	{
		private ArrayList m_arraylistModels;

		public ReportSimulationModelsArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}

		private void Parse(ArrayList a_arraylistArgs)
		{
			Models = new ArrayList();

			if (a_arraylistArgs == null)
			{
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}

			foreach (Argument o_argument in a_arraylistArgs)
			{
				switch (o_argument.Name)
				{
					// Unlike the other parsers, "id" may repeat; each occurrence appends its
					// value, and duplicate values are kept. No "id" at all gives an empty Models
					// without error.
					case "id":
						if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							Models.Add(o_argument.Value);
						}
						break;

					default:
						Log.WriteDebugMessage("Unexpected argument: " + o_argument.Name);
						break;
				}
			}
		}

		public ArrayList Models
		{
			get { return m_arraylistModels; }
			set { m_arraylistModels = value; }
		}
	}

	/// <summary>
	/// Holds a debug level and filter; it can be parsed from arguments, built by hand and turned
	/// back into arguments with ToArgs.
	/// </summary>
	public class DebugArgs
	{
		private string m_strLevel;
		private string m_strFilter;

		/// <summary>
		/// Leaves both properties null, so ToArgs on an untouched instance returns an empty list.
		/// </summary>
		public DebugArgs()
		{
		}

		public DebugArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}

		/// <summary>
		/// Emits "level" then "filter", skipping either one that is null. For a successfully parsed
		/// instance both are non-null, so the result holds exactly those two arguments.
		/// </summary>
		public ArrayList ToArgs()
		{
			ArrayList arrayList = new ArrayList();
			Argument o_argument;

			if (DebugLevel != null)
			{
				o_argument = new Argument();
				o_argument.Name = "level";
				o_argument.Value = DebugLevel;
				arrayList.Add(o_argument);
			}
			if (DebugFilter != null)
			{
				o_argument = new Argument();
				o_argument.Name = "filter";
				o_argument.Value = DebugFilter;
				arrayList.Add(o_argument);
			}

			return arrayList;
		}

		/// <summary>
		/// Both properties are cleared first, so values from earlier assignments never survive a
		/// parse.
		/// </summary>
		private void Parse(ArrayList a_arraylistArgs)
		{
			DebugFilter = null;
			DebugLevel = null;

			if (a_arraylistArgs == null)
			{
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}

			bool foundLevel = false;
			bool foundFilter = false;

			foreach (Argument o_argument in a_arraylistArgs)
			{
				switch (o_argument.Name)
				{
					case "level":
						if (foundLevel)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							DebugLevel = o_argument.Value;
							foundLevel = true;
						}
						break;

					case "filter":
						if (foundFilter)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							DebugFilter = o_argument.Value;
							foundFilter = true;
						}
						break;

					default:
						Log.WriteDebugMessage("Unexpected argument: " + o_argument.Name);
						break;
				}
			}

			// Both names are required; a list holding only "level" throws even though that level
			// was already read into DebugLevel.
			if (!foundLevel||!foundFilter)
			{
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}

		public string DebugLevel
		{
			get { return m_strLevel; }
			set { m_strLevel = value; }
		}

		public string DebugFilter
		{
			get { return m_strFilter; }
			set { m_strFilter = value; }
		}
	}

	/// <summary>
	/// Parses a single required, non-null "dialogtype" argument; any other names are logged and
	/// ignored.
	/// </summary>
	public class DialogClearArgs
	{
		private string m_strDialogType;

		public DialogClearArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}

		private void Parse(ArrayList a_arraylistArgs)
		{
			DialogType = null;

			if (a_arraylistArgs == null)
			{
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}

			bool foundDialogType = false;

			foreach (Argument o_argument in a_arraylistArgs)
			{
				switch (o_argument.Name)
				{
					case "dialogtype":
						if (foundDialogType)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							DialogType = o_argument.Value;
							foundDialogType = true;
						}
						break;

					default:
						Log.WriteDebugMessage("Unexpected argument: " + o_argument.Name);
						break;
				}
			}

			if (!foundDialogType)
			{
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}

		public string DialogType
		{
			get { return m_strDialogType; }
			set { m_strDialogType = value; }
		}
	}

	/// <summary>
	/// Outbound only: callers set DialogType and Button, and ToArgs builds the argument list from
	/// them.
	/// </summary>
	public class DialogClearedArgs
	{
		private string m_strButton;
		private string m_strDialogType;

		public DialogClearedArgs()
		{
		}

		/// <summary>
		/// Order is "dialogtype" then "button"; a null property is left out, so with both null the
		/// list is empty.
		/// </summary>
		public ArrayList ToArgs()
		{
			ArrayList arrayList = new ArrayList();
			Argument o_argument;

			if (DialogType != null)
			{
				o_argument = new Argument();
				o_argument.Name = "dialogtype";
				o_argument.Value = DialogType;
				arrayList.Add(o_argument);
			}
			if (Button != null)
			{
				o_argument = new Argument();
				o_argument.Name = "button";
				o_argument.Value = Button;
				arrayList.Add(o_argument);
			}

			return arrayList;
		}
		public string Button
		{
			get { return m_strButton; }
			set { m_strButton = value; }
		}
		public string DialogType
		{
			get { return m_strDialogType; }
			set { m_strDialogType = value; }
		}
	}

	/// <summary>
	/// Parses the arguments for showing a dialog: five required names plus three optional error
	/// fields.
	/// </summary>
	public class DialogShowArgs
	{
		private string m_strMessageTimeout;
		private string m_strMessageType;
		private string m_strText;
		private string m_strButtons;
		private string m_strDialogType;
		private string m_strErrorCode;
		private string m_strErrorLanguage;
		private string m_strErrorLinkURL;

		public DialogShowArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}

		/// <summary>
		/// Every property is reset to null before the null-list check, so optional fields that are
		/// not supplied end up null.
		/// </summary>
		private void Parse(ArrayList a_arraylistArgs)
		{
			MessageTimeout = null;
			DialogType = null;
			Text = null;
			Buttons = null;
			MessageType = null;
			ErrorCode = null;
			ErrorLanguage = null;
			ErrorLinkURL = null;

			if (a_arraylistArgs == null)
			{
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}

			// foundImageName is the flag for the "buttons" argument.
			bool foundTimeout = false;
			bool foundType = false;
			bool foundText = false;
			bool foundImageName = false;
			bool foundDialogType = false;
			bool foundErrorCode = false;
			bool foundErrorLanguage = false;
			bool foundErrorLinkURL = false;

			foreach (Argument o_argument in a_arraylistArgs)
			{
				switch (o_argument.Name)
				{
					case "buttons":
						// For "buttons", "messagetimeout", "text" and the three error fields, a
						// null value is accepted and still counts as found; only "dialogtype" and
						// "messagetype" reject null.
						if (foundImageName)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							Buttons = o_argument.Value;
							foundImageName = true;
						}
						break;

					case "dialogtype":
						if (foundDialogType)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							DialogType = o_argument.Value;
							foundDialogType = true;
						}
						break;

					case "messagetimeout":
						if (foundTimeout)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							MessageTimeout = o_argument.Value;
							foundTimeout = true;
						}
						break;

					case "messagetype":
						if (foundType)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							MessageType = o_argument.Value;
							foundType = true;
						}
						break;

					case "text":
						if (foundText)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							Text = o_argument.Value;
							foundText = true;
						}
						break;

					// The error fields are optional: each may appear at most once, but their
					// absence does not fail the parse.
					case "errorcode":
						if (foundErrorCode)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							ErrorCode = o_argument.Value;
							foundErrorCode = true;
						}
						break;

					case "errorlanguage":
						if (foundErrorLanguage)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							ErrorLanguage = o_argument.Value;
							foundErrorLanguage = true;
						}
						break;

					case "errorlinkurl":
						if (foundErrorLinkURL)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							ErrorLinkURL = o_argument.Value;
							foundErrorLinkURL = true;
						}
						break;

					default:
						Log.WriteDebugMessage("Unexpected argument: " + o_argument.Name);
						break;
				}
			}

			// Required: messagetimeout, messagetype, text, buttons and dialogtype. A list with all
			// five and no error fields parses, leaving ErrorCode, ErrorLanguage and ErrorLinkURL
			// null.
			if (!foundTimeout || !foundType || !foundText || !foundImageName || !foundDialogType)
			{
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}

		public string MessageTimeout
		{
			get { return m_strMessageTimeout; }
			set { m_strMessageTimeout = value; }
		}
		public string MessageType
		{
			get { return m_strMessageType; }
			set { m_strMessageType = value; }
		}
		public string Text
		{
			get { return m_strText; }
			set { m_strText = value; }
		}
		public string Buttons
		{
			get { return m_strButtons; }
			set { m_strButtons = value; }
		}
		public string DialogType
		{
			get { return m_strDialogType; }
			set { m_strDialogType = value; }
		}
		public string ErrorCode
		{
			get { return m_strErrorCode; }
			set { m_strErrorCode = value; }
		}
		public string ErrorLanguage
		{
			get { return m_strErrorLanguage; }
			set { m_strErrorLanguage = value; }
		}
		public string ErrorLinkURL
		{
			get { return m_strErrorLinkURL; }
			set { m_strErrorLinkURL = value; }
		}
	}

	/// <summary>
	/// Same parsing rules as DialogShowArgs without the error fields: the same five names are
	/// required, each at most once, with null rejected only for "dialogtype" and "messagetype".
	/// </summary>
	public class DialogUpdateArgs
	{
		private string m_strMessageTimeout;
		private string m_strMessageType;
		private string m_strText;
		private string m_strButtons;
		private string m_strDialogType;

		public DialogUpdateArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}

		private void Parse(ArrayList a_arraylistArgs)
		{
			MessageTimeout = null;
			DialogType = null;
			Text = null;
			Buttons = null;
			MessageType = null;

			if (a_arraylistArgs == null)
			{
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}

			bool foundTimeout = false;
			bool foundType = false;
			bool foundText = false;
			// foundImageName is the flag for the "buttons" argument.
			bool foundImageName = false;
			bool foundDialogType = false;

			foreach (Argument o_argument in a_arraylistArgs)
			{
				switch (o_argument.Name)
				{
					case "buttons":
						if (foundImageName)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							Buttons = o_argument.Value;
							foundImageName = true;
						}
						break;

					case "dialogtype":
						if (foundDialogType)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							DialogType = o_argument.Value;
							foundDialogType = true;
						}
						break;

					case "messagetimeout":
						if (foundTimeout)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							MessageTimeout = o_argument.Value;
							foundTimeout = true;
						}
						break;

					case "messagetype":
						if (foundType)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							MessageType = o_argument.Value;
							foundType = true;
						}
						break;

					case "text":
						if (foundText)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							Text = o_argument.Value;
							foundText = true;
						}
						break;

					default:
						Log.WriteDebugMessage("Unexpected argument: " + o_argument.Name);
						break;
				}
			}

			// Any of the five required names missing fails the parse, even when its value would
			// have been allowed to be null.
			if (!foundTimeout || !foundType || !foundText || !foundImageName || !foundDialogType)
			{
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}

		public string MessageTimeout
		{
			get { return m_strMessageTimeout; }
			set { m_strMessageTimeout = value; }
		}
		public string MessageType
		{
			get { return m_strMessageType; }
			set { m_strMessageType = value; }
		}
		public string Text
		{
			get { return m_strText; }
			set { m_strText = value; }
		}
		public string Buttons
		{
			get { return m_strButtons; }
			set { m_strButtons = value; }
		}
		public string DialogType
		{
			get { return m_strDialogType; }
			set { m_strDialogType = value; }
		}
	}

	/// <summary>
	/// An identifier with a list of options, printed as a brace-delimited, comma-separated list.
	/// </summary>
	public class EnumItem
	{
		private string m_strID;
		private ArrayList m_arraylistOptions;

		/// <summary>
		/// Options starts as an empty list, so ToString works on a new instance without a null
		/// check.
		/// </summary>
		public EnumItem()
		{
			Options = new ArrayList();
		}

		/// <summary>
		/// Builds "{" + ID, then "," plus each option's own string form, then "}". With ID "mode"
		/// and two options the result is "{mode,&lt;first&gt;,&lt;second&gt;}"; with no options it
		/// is "{mode}", and a null ID adds nothing between the brace and the first comma.
		/// </summary>
		public override string ToString()
		{
			string str = "{" + ID;

			// The foreach casts each option to ValueItem, so an element of another type throws
			// InvalidCastException.
			foreach (ValueItem o_valueItem in Options)
			{
				str += ",";
				str += o_valueItem;
			}
			str += "}";
			return str;
		}

		public string ID
		{
			get { return m_strID; }
			set { m_strID = value; }
		}

		public ArrayList Options
		{
			get { return m_arraylistOptions; }
			set { m_arraylistOptions = value; }
		}
	}

	/// <summary>
	/// Outbound only: ToArgs yields one "filename" argument, or an empty list when Filename is
	/// null.
	/// </summary>
	public class DownloadBeginArgs
	{
		private string m_strFilename;

		public DownloadBeginArgs()
		{
		}

		public ArrayList ToArgs()
		{
			ArrayList arrayList = new ArrayList();
			Argument o_argument;

			if (Filename != null)
			{
				o_argument = new Argument();
				o_argument.Name = "filename";
				o_argument.Value = Filename;
				arrayList.Add(o_argument);
			}

			return arrayList;
		}

		public string Filename
		{
			get { return m_strFilename; }
			set { m_strFilename = value; }
		}
	}

	/// <summary>
	/// Outbound only: ToArgs yields one "id" argument, or an empty list when Id is null.
	/// </summary>
	public class GetAllCameraWindowValuesArgs
	{
		private string m_strId;

		public GetAllCameraWindowValuesArgs()
		{
		}

		public ArrayList ToArgs()
		{
			ArrayList arrayList = new ArrayList();
			Argument o_argument;

			if (Id != null)
			{
				o_argument = new Argument();
				o_argument.Name = "id";
				o_argument.Value = Id;
				arrayList.Add(o_argument);
			}

			return arrayList;
		}

		public string Id
		{
			get { return m_strId; }
			set { m_strId = value; }
		}
	}

	/// <summary>
	/// Outbound only: expands the IDs list into repeated "id" arguments.
	/// </summary>
	public class GetArgs
	{
		private ArrayList m_arraylistIDs;

		public GetArgs()
		{
		}

		/// <summary>
		/// Emits one "id" argument per element in list order, keeping duplicates; a null IDs gives
		/// an empty list, and an empty IDs gives the same.
		/// </summary>
		public ArrayList ToArgs()
		{
			ArrayList arrayList = new ArrayList();
			Argument o_argument;

			if (IDs != null)
			{
				// The foreach casts each element to string, so IDs must hold only strings or the
				// loop throws InvalidCastException.
				foreach (string str in IDs)
				{
					o_argument = new Argument();
					o_argument.Name = "id";
					o_argument.Value = str;
					arrayList.Add(o_argument);
				}
			}

			return arrayList;
		}

		public ArrayList IDs
		{
			get { return m_arraylistIDs; }
			set { m_arraylistIDs = value; }
		}

	}

	/// <summary>
	/// Outbound only: expands Labels into "labels" arguments with duplicates removed.
	/// </summary>
	public class GetLabelsArgs
	{
		private ArrayList m_arraylistLabels;

		public GetLabelsArgs()
		{
		}

		/// <summary>
		/// Reads the field directly; a null Labels gives an empty list. For labels a, b, a the
		/// result is two arguments, a then b, keeping first-seen order.
		/// </summary>
		public ArrayList ToArgs()
		{
			bool bAlreadyExists = false;
			ArrayList pArgs = new ArrayList();

			if (m_arraylistLabels != null)
			{
				foreach (string label in m_arraylistLabels)
				{
					bAlreadyExists = false;
					// Linear scan of what has already been emitted, so the whole build grows with
					// the square of the label count.
					foreach (Argument pArgOut in pArgs)
					{
						if (pArgOut.Value == label)
						{
							bAlreadyExists = true;
							break;
						}
					}

					if (bAlreadyExists == false)
					{
						Argument o_argument = new Argument();
						// Each single label is sent under the plural name "labels", once per
						// distinct value.
						o_argument.Name = "labels";
						o_argument.Value = label;
						pArgs.Add(o_argument);
					}
				}
			}

			return pArgs;
		}

		public ArrayList Labels
		{
			get { return m_arraylistLabels; }
			set { m_arraylistLabels = value; }
		}
	}

	/// <summary>
	/// Outbound only: ToArgs yields one "logtype" argument, or an empty list when LogType is null.
	/// </summary>
	public class GetLogArgs
	{
		private string m_strLogType;

		public GetLogArgs()
		{
		}

		public ArrayList ToArgs()
		{
			ArrayList arrayList = new ArrayList();
			Argument o_argument;

			if (LogType != null)
			{
				o_argument = new Argument();
				o_argument.Name = "logtype";
				o_argument.Value = LogType;
				arrayList.Add(o_argument);
			}

			return arrayList;
		}

		public string LogType
		{
			get { return m_strLogType; }
			set { m_strLogType = value; }
		}
	}

	/// <summary>
	/// Outbound only: ToArgs yields one "sockettype" argument, or an empty list when SocketType is
	/// null.
	/// </summary>
	public class GetSocketArgs
	{
		private string m_strSocketType;

		public GetSocketArgs()
		{
		}

		public ArrayList ToArgs()
		{
			ArrayList arrayList = new ArrayList();
			Argument o_argument;

			if (SocketType != null)
			{
				o_argument = new Argument();
				o_argument.Name = "sockettype";
				o_argument.Value = SocketType;
				arrayList.Add(o_argument);
			}

			return arrayList;
		}

		public string SocketType
		{
			get { return m_strSocketType; }
			set { m_strSocketType = value; }
		}
	}

	/// <summary>
	/// Outbound only, built the same way as GetArgs: one "id" argument per string in IDs, in order,
	/// with duplicates kept and a null list giving an empty result.
	/// </summary>
	public class GetValuesArgs
	{
		private ArrayList m_arraylistIDs;

		public GetValuesArgs()
		{
		}

		public ArrayList ToArgs()
		{
			ArrayList arrayList = new ArrayList();
			Argument o_argument;

			if (IDs != null)
			{
				foreach (string str in IDs)
				{
					o_argument = new Argument();
					o_argument.Name = "id";
					o_argument.Value = str;
					arrayList.Add(o_argument);
				}
			}

			return arrayList;
		}

		public ArrayList IDs
		{
			get { return m_arraylistIDs; }
			set { m_arraylistIDs = value; }
		}
	}

	/// <summary>
	/// A plain identifier and text pair.
	/// </summary>
	public class LabelItem
	{
		private string m_strID;
		private string m_strText;

		/// <summary>
		/// Prints as "{ID,Text}"; null parts become empty, so two nulls give "{,}".
		/// </summary>
		public override string ToString()
		{
			return ("{" + ID + "," + Text + "}");
		}

		public string ID
		{
			get { return m_strID; }
			set { m_strID = value; }
		}

		public string Text
		{
			get { return m_strText; }
			set { m_strText = value; }
		}
	}

	/// <summary>
	/// Parses a single required, non-null "messagetype" argument; any other names are logged and
	/// ignored.
	/// </summary>
	public class MessageClearArgs
	{
		private string m_strMessageType;

		public MessageClearArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}

		private void Parse(ArrayList a_arraylistArgs)
		{
			MessageType = null;

			if (a_arraylistArgs == null)
			{
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}

			bool foundMessageType = false;

			foreach (Argument o_argument in a_arraylistArgs)
			{
				switch (o_argument.Name)
				{
					case "messagetype":
						if (foundMessageType)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							MessageType = o_argument.Value;
							foundMessageType = true;
						}
						break;

					default:
						Log.WriteDebugMessage("Unexpected argument: " + o_argument.Name);
						break;
				}
			}

			if (!foundMessageType)
			{
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}

		public string MessageType
		{
			get { return m_strMessageType; }
			set { m_strMessageType = value; }
		}
	}

	/// <summary>
	/// Outbound only: callers set Button and MessageType before calling ToArgs.
	/// </summary>
	public class MessageClearedArgs
	{
		private string m_strButton;
		private string m_strMessageType;

		public MessageClearedArgs()
		{
		}

		/// <summary>
		/// Only Button is written, as "button"; MessageType is held but is not part of the output,
		/// so with a null Button the list is empty.
		/// </summary>
		public ArrayList ToArgs()
		{
			ArrayList arrayList = new ArrayList();
			Argument o_argument;

			if (Button != null)
			{
				o_argument = new Argument();
				o_argument.Name = "button";
				o_argument.Value = Button;
				arrayList.Add(o_argument);
			}

			return arrayList;
		}
		public string Button
		{
			get { return m_strButton; }
			set { m_strButton = value; }
		}
		public string MessageType
		{
			get { return m_strMessageType; }
			set { m_strMessageType = value; }
		}
	}

	/// <summary>
	/// Parses the arguments for showing a message: five required names, each allowed once.
	/// </summary>
	public class MessageShowArgs
	{
		private string m_strMessageTimeout;
		private string m_strMessageType;
		private string m_strText;
		private string m_strButtons;
		private string m_strClearButtonText;

		public MessageShowArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}

		private void Parse(ArrayList a_arraylistArgs)
		{
			MessageTimeout = null;
			MessageType = null;
			Text = null;
			Buttons = null;
			ClearButtonText = null;

			if (a_arraylistArgs == null)
			{
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}

			bool foundTimeout = false;
			bool foundType = false;
			bool foundText = false;
			// foundImageName is the flag for "buttons", and foundClear is the flag for
			// "clearbuttontext".
			bool foundImageName = false;
			bool foundClear = false;

			foreach (Argument o_argument in a_arraylistArgs)
			{
				switch (o_argument.Name)
				{
					// Apart from "messagetype", which must have a non-null value, each of these
					// names accepts a null value and still counts as found.
					case "buttons":
						if (foundImageName)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							Buttons = o_argument.Value;
							foundImageName = true;
						}
						break;

					case "messagetimeout":
						if (foundTimeout)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							MessageTimeout = o_argument.Value;
							foundTimeout = true;
						}
						break;

					case "messagetype":
						if (foundType)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else if (o_argument.Value == null)
						{
							Log.WriteMessage("Missing argument value: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							MessageType = o_argument.Value;
							foundType = true;
						}
						break;

					case "text":
						if (foundText)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							Text = o_argument.Value;
							foundText = true;
						}
						break;

					case "clearbuttontext":
						if (foundClear)
						{
							Log.WriteMessage("Argument repeated: " + o_argument.Name);
							throw new ArgumentException();
						}
						else
						{
							ClearButtonText = o_argument.Value;
							foundClear = true;
						}
						break;

					default:
						Log.WriteDebugMessage("Unexpected argument: " + o_argument.Name);
						break;
				}
			}

			// All five names must be present: messagetimeout, messagetype, text, buttons and
			// clearbuttontext. Supplying four of them, even with valid values, fails the parse.
			if (!foundTimeout || !foundType || !foundText || !foundImageName || !foundClear)
			{
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}

		public string MessageTimeout
		{
			get { return m_strMessageTimeout; }
			set { m_strMessageTimeout = value; }
		}
		public string MessageType
		{
			get { return m_strMessageType; }
			set { m_strMessageType = value; }
		}
		public string Text
		{
			get { return m_strText; }
			set { m_strText = value; }
		}
		public string Buttons
		{
			get { return m_strButtons; }
			set { m_strButtons = value; }
		}
		public string ClearButtonText
		{
			get { return m_strClearButtonText; }
			set { m_strClearButtonText = value; }
		}
	}
}
