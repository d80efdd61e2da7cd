/*
 * Defines the contracts that form controls implement to bind to driver settings. A control maps
 * either to one setting, named by SettingName with its reported Access, or to several, listed in
 * SettingNames with access passed in through SetAccess. Further interfaces add labels, tool tips,
 * value updates and initialization typed to string, range or enum items.
 */
namespace Velneto.LorsaTix.UI.DriverForms
{
    using System.Collections;
    using System.ComponentModel;
    using Velneto.LorsaTix.OS.XmlTaskInterface;

    public interface IDriverControl
    {
        /// <summary>
        /// Category and Description place this property under Driver in the designer's property
        /// grid, so it can be set per control at design time.
        /// </summary>
        [Category("Driver")]
        [Description("The control will be mapped to this setting in the driver")]
        string SettingName
        {
            get;
            set;
        }

        [Category("Driver")]
        [Description("This is the access the driver reported for the setting this control is mapped to.")]
        string Access
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Adds a label named by LabelName; SetLabel takes the LabelItem for it.
    /// </summary>
    public interface IDriverControlLabel : IDriverControl
    {
        void SetLabel(LabelItem a_labelitem);

        [Category("Driver")]
        [Description("The control will get this label from the driver")]
        string LabelName
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Extends nothing, so a control can take a tool tip whether it maps one setting or several.
    /// </summary>
    public interface IDriverControlToolTip
    {
        [Category("Driver")]
        [Description("The control will get this tool tip from the driver")]
        string ToolTipName
        {
            get;
            set;
        }
    }

    public interface IDriverControlWindows
    {
        /// <summary>
        /// The ArrayList is untyped, so its element type is agreed between caller and implementer.
        /// </summary>
        void Init(ArrayList a_arraylistWindows);
    }

    /// <summary>
    /// Values arrive as a ValueItem through SetValue; the String, Range and Enum variants add an
    /// Init typed to their kind of item.
    /// </summary>
    public interface IDriverControlValue : IDriverControl
    {
        void SetValue(ValueItem a_valueitem);
    }

    public interface IDriverControlString : IDriverControlValue, IDriverControl
    {
        void Init(StringItem a_stringitem);
    }

    public interface IDriverControlRange : IDriverControlValue, IDriverControl
    {
        void Init(RangeItem a_rangeitem);
    }

    public interface IDriverControlEnum : IDriverControlValue, IDriverControl
    {
        void Init(EnumItem a_enumitem);
    }

    /// <summary>
    /// Unlike single-setting controls, these do not extend IDriverControl: they list names instead
    /// of SettingName and take access through SetAccess rather than an Access string.
    /// </summary>
    public interface IDriverControlMultiple
    {
        void SetAccess(AccessItem a_accessitem);

        /// <summary>
        /// Browsable(false) keeps the list out of the property grid.
        /// </summary>
        [Browsable(false)]
        ArrayList SettingNames
        {
            get;
        }
    }

    public interface IDriverControlMultipleLabel : IDriverControlMultiple
    {
        void SetLabel(LabelItem a_labelitem);

        [Browsable(false)]
        ArrayList LabelNames
        {
            get;
        }
    }

    public interface IDriverControlMultipleValue : IDriverControlMultiple
    {
        void SetValue(ValueItem a_valueitem);
    }

    public interface IDriverControlMultipleEnum : IDriverControlMultipleValue, IDriverControlMultiple
    {
        void Init(EnumItem a_enumitem);
    }

    public interface IDriverControlMultipleRange : IDriverControlMultipleValue, IDriverControlMultiple
    {
        void Init(RangeItem a_rangeitem);
    }
}
