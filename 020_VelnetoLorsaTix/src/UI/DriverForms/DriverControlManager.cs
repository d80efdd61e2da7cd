/*
 * Walks a form's control tree, including tool strip items and their drop-down items, and sorts
 * each object into one list per driver-control interface it implements. The Set methods then take
 * one incoming item at a time and pass it to every collected control whose setting, label or
 * tooltip name matches the item's ID. DiscoverControls has to run before them, because they only
 * reach controls already in the lists. MappedSettings and MappedLabels report the names the
 * discovered controls ask for. The static GetEnabled and GetVisible turn an access string into the
 * Enabled and Visible flags, and DriverDropList uses them when its Access changes.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
    /// <summary>This class controls DriverControls on a form</summary>
    public class DriverControlManager
    {
        /// <summary>
        /// One list per interface, filled by AddDriverControls. Nothing removes entries, so a
        /// second DiscoverControls call on the same form lists each control again, and each item
        /// then reaches that control twice.
        /// </summary>
        private ArrayList m_arraylistControls;
        private ArrayList m_arraylistMultipleControls;
        private ArrayList m_arraylistEnumControls;
        private ArrayList m_arraylistMultipleEnumControls;
        private ArrayList m_arraylistRangeControls;
        private ArrayList m_arraylistMultipleRangeControls;
        private ArrayList m_arraylistValueControls;
        private ArrayList m_arraylistMultipleValueControls;
        private ArrayList m_arraylistLabelControls;
        private ArrayList m_arraylistMultipleLabelControls;
        private ArrayList m_arraylistWindowsControls;
        private ArrayList m_arraylistToolTipControls;
        /// <summary>
        /// Stays null until the ToolTip property is set. While it is null, SetLabels gives no
        /// tooltip text to tooltip controls that are Controls, but it still sets the text on
        /// ToolStripItems.
        /// </summary>
        private ToolTip m_tooltip;

        /// <summary>Constructor</summary>
        public DriverControlManager()
        {
            // All lists start empty, so a Set method called before DiscoverControls matches
            // nothing and returns quietly.
            m_arraylistControls = new ArrayList();
            m_arraylistMultipleControls = new ArrayList();

            m_arraylistEnumControls = new ArrayList();
            m_arraylistMultipleEnumControls = new ArrayList();
        
            m_arraylistRangeControls = new ArrayList();
            m_arraylistMultipleRangeControls = new ArrayList();
            
            m_arraylistValueControls = new ArrayList();
            m_arraylistMultipleValueControls = new ArrayList();
            
            m_arraylistLabelControls = new ArrayList();
            m_arraylistMultipleLabelControls = new ArrayList();

            m_arraylistWindowsControls = new ArrayList();
            m_arraylistToolTipControls = new ArrayList();
        }

        /// <summary>Discover controls on a form.</summary>
        /// <param name="a_form">The form.</param>
        public void DiscoverControls(Form a_form)
        {
            if (a_form == null)
            {
                Log.WriteMessage("Null argument: a_form");
                throw new ArgumentNullException();
            }

            // The walk starts at the form itself, so the form is also tested against every
            // interface and can end up in the lists.
            AddDriverControls(a_form);
        }

        /// <summary>Give all controls access information.</summary>
        /// <param name="a_accessitem">The new access information.</param>
        public void SetAccesses(AccessItem a_accessitem)
        {
            if (a_accessitem == null)
            {
                Log.WriteMessage("Null argument: a_accessitem");
                throw new ArgumentNullException();
            }

            // The match uses C# string ==, which is ordinal and case-sensitive. A single-setting
            // control takes only the access string. For DriverDropList, a changed Access
            // recomputes Enabled and Visible.
            foreach (IDriverControl drivercontrol in m_arraylistControls)
            {
                if (drivercontrol.SettingName == a_accessitem.ID)
                {
                    drivercontrol.Access = a_accessitem.Access;
                }
            }

            foreach (IDriverControlMultiple drivercontrolmultiple in m_arraylistMultipleControls)
            {
                // A multiple control with a null name list is skipped. Otherwise it receives the
                // whole AccessItem and applies it to whichever of its settings the ID names.
                if ((drivercontrolmultiple.SettingNames != null) && (drivercontrolmultiple.SettingNames.Contains(a_accessitem.ID)))
                {
                    drivercontrolmultiple.SetAccess(a_accessitem);
                }
            }
        }

        /// <summary>Give all controls enum information.</summary>
        /// <param name="a_enumitem">The new enum information.</param>
        public void SetEnums(EnumItem a_enumitem)
        {
            if (a_enumitem == null)
            {
                Log.WriteMessage("Null argument: a_enumitem");
                throw new ArgumentNullException();
            }

            // A DriverDropList rebinds its options in Init and forgets its last value. It ignores
            // SetValue while it has no DataSource, so enums must be sent before values for the
            // selection to appear.
            foreach (IDriverControlEnum drivercontrolenum in m_arraylistEnumControls)
            {
                if (drivercontrolenum.SettingName == a_enumitem.ID)
                {
                    drivercontrolenum.Init(a_enumitem);
                }
            }

            foreach (IDriverControlMultipleEnum drivercontrolmultipleenum in m_arraylistMultipleEnumControls)
            {
                if ((drivercontrolmultipleenum.SettingNames != null) && (drivercontrolmultipleenum.SettingNames.Contains(a_enumitem.ID)))
                {
                    drivercontrolmultipleenum.Init(a_enumitem);
                }
            }
        }

        /// <summary>Give all controls label information.</summary>
        /// <param name="a_labelitem">The new label information.</param>
        public void SetLabels(LabelItem a_labelitem)
        {
            if (a_labelitem == null)
            {
                Log.WriteMessage("Null argument: a_labelitem");
                throw new ArgumentNullException();
            }

            // One LabelItem can feed label controls, multiple-label controls and tooltip controls
            // that share its ID, all in the same call.
            foreach (IDriverControlLabel drivercontrollabel in m_arraylistLabelControls)
            {
                if (drivercontrollabel.LabelName == a_labelitem.ID)
                {
                    drivercontrollabel.SetLabel(a_labelitem);
                }
            }

            foreach (IDriverControlMultipleLabel drivercontrolmultiplelabel in m_arraylistMultipleLabelControls)
            {
                if ((drivercontrolmultiplelabel.LabelNames != null) && (drivercontrolmultiplelabel.LabelNames.Contains(a_labelitem.ID)))
                {
                    drivercontrolmultiplelabel.SetLabel(a_labelitem);
                }
            }

            foreach (IDriverControlToolTip drivercontroltooltip in m_arraylistToolTipControls)
            {
                if (drivercontroltooltip.ToolTipName == a_labelitem.ID)
                {
                    // A tooltip on a Control needs the shared ToolTip component. A ToolStripItem
                    // is not a Control, so it keeps its own ToolTipText instead, and the two
                    // checks are separate.
                    if ((m_tooltip != null) && ((drivercontroltooltip is Control)))
                    {
                        m_tooltip.SetToolTip((Control)drivercontroltooltip, a_labelitem.Text);
                    }

                    if ((drivercontroltooltip is ToolStripItem))
                    {
                        ((ToolStripItem)(object)drivercontroltooltip).ToolTipText = a_labelitem.Text;
                    }
                }
            }
        }

        /// <summary>Give all controls range information.</summary>
        /// <param name="a_rangeitem">The new range information.</param>
        public void SetRanges(RangeItem a_rangeitem)
        {
            if (a_rangeitem == null)
            {
                Log.WriteMessage("Null argument: a_rangeitem");
                throw new ArgumentNullException();
            }

            foreach (IDriverControlRange drivercontrolrange in m_arraylistRangeControls)
            {
                if (drivercontrolrange.SettingName == a_rangeitem.ID)
                {
                    drivercontrolrange.Init(a_rangeitem);
                }
            }

            foreach (IDriverControlMultipleRange drivercontrolmultiplerange in m_arraylistMultipleRangeControls)
            {
                if ((drivercontrolmultiplerange.SettingNames != null) && (drivercontrolmultiplerange.SettingNames.Contains(a_rangeitem.ID)))
                {
                    drivercontrolmultiplerange.Init(a_rangeitem);
                }
            }
        }

        /// <summary>Give all controls value information.</summary>
        /// <param name="a_valueitem">The new value information.</param>
        public void SetValues(ValueItem a_valueitem)
        {
            if (a_valueitem == null)
            {
                Log.WriteMessage("Null argument: a_valueitem");
                throw new ArgumentNullException();
            }

            // Every matching control gets the item, even if several controls map to the same
            // setting. Each control compares the ID again itself, for example
            // DriverDropList.SetValue.
            foreach (IDriverControlValue drivercontrolvalue in m_arraylistValueControls)
            {
                if (drivercontrolvalue.SettingName == a_valueitem.ID)
                {
                    drivercontrolvalue.SetValue(a_valueitem);
                }
            }

            foreach (IDriverControlMultipleValue drivercontrolmultiplevalue in m_arraylistMultipleValueControls)
            {
                if ((drivercontrolmultiplevalue.SettingNames != null) && (drivercontrolmultiplevalue.SettingNames.Contains(a_valueitem.ID)))
                {
                    drivercontrolmultiplevalue.SetValue(a_valueitem);
                }
            }
        }

        /// <summary>Give all controls the current window.</summary>
        /// <param name="a_arraylistWindows">The new window collection.</param>
        public void SetWindows(ArrayList a_arraylistWindows)
        {
            if (a_arraylistWindows == null)
            {
                Log.WriteMessage("Null argument: a_arraylistWindows");
                throw new ArgumentNullException();
            }

            // No ID filter here: every windows control receives the whole list passed in.
            foreach (IDriverControlWindows drivercontrolwindows in m_arraylistWindowsControls)
            {
                drivercontrolwindows.Init(a_arraylistWindows);
            }
        }

        /// <summary>
        /// This is a depth-first walk, and children are classified before their parent. For a form
        /// holding a panel that holds a drop list, the lists get the drop list, then the panel,
        /// then the form, for whichever of them implement an interface.
        /// </summary>
        private void AddDriverControls(object a_object)
        {
            if (a_object == null)
            {
                Log.WriteMessage("Null argument: a_object");
                throw new ArgumentNullException();
            }

            if (a_object is Control)
            {
                // The Controls collection is checked for null before it is walked.
                if (((Control)a_object).Controls != null)
                {
                    foreach (Control control in ((Control)a_object).Controls)
                    {
                        AddDriverControls(control);
                    }
                }
            }

            // A ToolStrip is also a Control, so both its Controls collection and its Items are
            // walked. Items do not appear in Controls, so this step is what reaches buttons and
            // menu items.
            if (a_object is ToolStrip)
            {
                foreach (ToolStripItem toolstripitem in ((ToolStrip)a_object).Items)
                {
                    AddDriverControls(toolstripitem);
                }
            }

            // Submenus are walked only when HasDropDownItems reports that there are any. Nested
            // menus are reached through this recursion, one level at a time.
            if ((a_object is ToolStripDropDownItem) && ((ToolStripDropDownItem)a_object).HasDropDownItems)
            {
                foreach (ToolStripItem toolstripitem in ((ToolStripDropDownItem)a_object).DropDownItems)
                {
                    AddDriverControls(toolstripitem);
                }
            }

            // These are independent ifs, not else-ifs, so one object can join several lists.
            // DriverDropList implements IDriverControl, IDriverControlEnum and
            // IDriverControlValue, so it lands in three lists and receives access, enum and value
            // items.
            if (a_object is IDriverControl)
            {
                m_arraylistControls.Add(a_object);
            }

            if (a_object is IDriverControlMultiple)
            {
                m_arraylistMultipleControls.Add(a_object);
            }

            if (a_object is IDriverControlEnum)
            {
                m_arraylistEnumControls.Add(a_object);
            }

            if (a_object is IDriverControlMultipleEnum)
            {
                m_arraylistMultipleEnumControls.Add(a_object);
            }

            if (a_object is IDriverControlRange)
            {
                m_arraylistRangeControls.Add(a_object);
            }

            if (a_object is IDriverControlMultipleRange)
            {
                m_arraylistMultipleRangeControls.Add(a_object);
            }

            if (a_object is IDriverControlValue)
            {
                m_arraylistValueControls.Add(a_object);
            }

            if (a_object is IDriverControlMultipleValue)
            {
                m_arraylistMultipleValueControls.Add(a_object);
            }

            if (a_object is IDriverControlLabel)
            {
                m_arraylistLabelControls.Add(a_object);
            }

            if (a_object is IDriverControlMultipleLabel)
            {
                m_arraylistMultipleLabelControls.Add(a_object);
            }

            if (a_object is IDriverControlWindows)
            {
                m_arraylistWindowsControls.Add(a_object);
            }

            if (a_object is IDriverControlToolTip)
            {
                m_arraylistToolTipControls.Add(a_object);
            }
        }

        /// <summary>Translate a string access to boolean for Enabled</summary>
        /// <param name="a_strAccess">The string access</param>
        /// <returns>True if a_strAccess is "readwrite"</returns>
        public static bool GetEnabled(string a_strAccess)
        {
            // Only "readwrite" returns true. The match is case-sensitive, so "ReadWrite" falls to
            // the default case, which logs the value and returns false. A null string also goes to
            // default.
            bool blnReturn = false;

            switch (a_strAccess)
            {
                case "readwrite":
                    blnReturn = true;
                    break;
                // "disabled" leaves the control not enabled, but GetVisible still shows it, so the
                // control appears greyed out instead of hidden.
                case "disabled":
                case "undefined":
                case "hidden":
                    blnReturn = false;
                    break;
                default:
                    Log.WriteMessage("Unrecognized Access: " + a_strAccess);
                    blnReturn = false;
                    break;
            }

            return blnReturn;
        }

        /// <summary>Translate a string access to boolean for Visible</summary>
        /// <param name="a_strAccess">The string access.</param>
        /// <returns>True if a_strAccess is "readwrite" or "disabled"</returns>
        public static bool GetVisible(string a_strAccess)
        {
            // Together with GetEnabled: readwrite gives visible and enabled, disabled gives
            // visible only, and undefined, hidden or any unknown string gives neither.
            bool blnReturn = false;

            switch (a_strAccess)
            {
                case "readwrite":
                case "disabled":
                    blnReturn = true;
                    break;
                case "undefined":
                case "hidden":
                    blnReturn = false;
                    break;
                default:
                    Log.WriteMessage("Unrecognized Access: " + a_strAccess);
                    blnReturn = false;
                    break;
            }

            return blnReturn;
        }

        /// <summary>Get the Labels that are mapped to controls.</summary>
        public ArrayList MappedLabels
        {
            get
            {
                // A new list is built on each read, so changing the result does not affect the
                // manager. Names keep the order they were first seen, and duplicates are dropped
                // by a linear Contains, so the cost grows with the square of the name count.
                ArrayList arraylistMappedLabels = new ArrayList();
                
                foreach (IDriverControlLabel drivercontrollabel in m_arraylistLabelControls)
                {
                    if (!arraylistMappedLabels.Contains(drivercontrollabel.LabelName))
                    {
                        arraylistMappedLabels.Add(drivercontrollabel.LabelName);
                    }
                }

                // Multiple-label controls with a null name list contribute nothing here.
                foreach (IDriverControlMultipleLabel drivercontrolmultiplelabel in m_arraylistMultipleLabelControls)
                {
                    if (drivercontrolmultiplelabel.LabelNames != null)
                    {
                        foreach (string settingname in drivercontrolmultiplelabel.LabelNames)
                        {
                            if (!arraylistMappedLabels.Contains(settingname))
                            {
                                arraylistMappedLabels.Add(settingname);
                            }
                        }
                    }
                }

                // Tooltip names share this list with label names, because SetLabels serves both
                // from the same LabelItem.
                foreach (IDriverControlToolTip drivercontroltooltip in m_arraylistToolTipControls)
                {
                    if (!arraylistMappedLabels.Contains(drivercontroltooltip.ToolTipName))
                    {
                        arraylistMappedLabels.Add(drivercontroltooltip.ToolTipName);
                    }
                }

                return arraylistMappedLabels;
            }
        }

        /// <summary>Get the settings that are mapped to controls.</summary>
        public ArrayList MappedSettings
        {
            get
            {
                // Single controls with a null or empty SettingName are skipped without logging.
                // Multiple controls log a debug message for each empty name instead. In both cases
                // the skipped names never appear in the result.
                ArrayList arraylistMappedSettings = new ArrayList();

                foreach (IDriverControl drivercontrol in m_arraylistControls)
                {
                    // A name that is already in the list is not added again, so a setting mapped
                    // by two controls is reported once.
                    if ((!string.IsNullOrEmpty(drivercontrol.SettingName)) && (!arraylistMappedSettings.Contains(drivercontrol.SettingName)))
                    {
                        arraylistMappedSettings.Add(drivercontrol.SettingName);
                    }
                }

                foreach (IDriverControlMultiple drivercontrolmultiple in m_arraylistMultipleControls)
                {
                    if (drivercontrolmultiple.SettingNames != null)
                    {
                        foreach (string settingname in drivercontrolmultiple.SettingNames)
                        {
                            if (string.IsNullOrEmpty(settingname))
                            {
                                Log.WriteDebugMessage("DriverControl not mapped to setting: " + drivercontrolmultiple.ToString());
                            }
                            else if (!arraylistMappedSettings.Contains(settingname))
                            {
                                arraylistMappedSettings.Add(settingname);
                            }
                        }
                    }
                }

                return arraylistMappedSettings;
            }
        }
        /// <summary>This property is used to pass the same tooltip to its children</summary>
        public ToolTip ToolTip
        {
            get
            {
                // Set this before SetLabels is called. The same ToolTip component is shared by
                // every Control-based tooltip control the manager finds.
                return m_tooltip;
            }
            set
            {
                m_tooltip = value;
            }
        }
    }
}
