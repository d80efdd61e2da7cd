/*
 * Builds a list of LabelItem objects from a flat argument list in which each label is given as a
 * "label" argument (its ID) and a "text" argument. The two may arrive in either order; as soon as
 * both have been seen the item is added to LabelItems and a fresh one is started. For example,
 * "label,text,text,label" yields two items. A second "label" or "text" before the pair is complete
 * throws, and so does a half-finished pair at the end.
 */
using System;
using System.Reflection;
using System.Collections;

using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	public class ReportLabelsArgs
	{		
		public ReportLabelsArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}
		
		private void Parse(ArrayList a_arraylistArgs)
		{
			// An empty input list yields an empty LabelItems, never null.
			LabelItems = new ArrayList();
			
			if (a_arraylistArgs == null) {
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}
			
			bool foundID = false;
			bool foundText = false;
			
			LabelItem labelItem = new LabelItem();
			
			foreach (Argument argument in a_arraylistArgs) {
				switch (argument.Name) {
					case "label":
						if (foundID) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						labelItem.ID = argument.Value;
						foundID = true;
						break;
					case "text":
						if (foundText) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						labelItem.Text = argument.Value;
						foundText = true;
						break;
					default:
						Log.WriteDebugMessage("Unexpected argument: "+argument.Name);
						break;
				}
				
				// This runs after every argument, including ignored ones, so an unknown name
				// between label and text does not break the pair.
				if (foundID && foundText) {
					LabelItems.Add(labelItem);
					
					foundID = false;
					foundText = false;
					
					labelItem = new LabelItem();
				}
			}
			
			if (foundID || foundText) {
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}
		
		public ArrayList LabelItems
		{
			get {
				return m_arraylistLabelItems;
			}
			set {
				m_arraylistLabelItems = value;
			}
		}
		
		private ArrayList m_arraylistLabelItems;
	}
}
