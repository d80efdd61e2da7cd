/*
 * Defines the object model that XmlSerializer maps to an installer description document whose root
 * element is Root. TortazaData holds a Product and a Resources section. ProductData holds custom
 * actions, properties, a UI of text styles and dialogs, and the install UI and execute sequences.
 * Dialogs contain controls, and each control carries its own Publish, Subscribe and Condition
 * entries. Every property is a plain get and set over a backing field, so the types only hold what
 * was read or is about to be written. The enums pair capitalised and lowercase members with equal
 * numbers, so both spellings stand for one value.
 */
namespace Evdelix.Runtime.Xsd
{
        using System;
        using System.Xml.Serialization;
        using System.Xml;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        [System.Xml.Serialization.XmlRootAttribute("Root", Namespace = @"http://www.velneto.example/tortaza/2008", IsNullable = false)]
        public class TortazaData
        {
                
                /// <summary>
                /// Product and Resources use IsNullable true, so a null value is written as an
                /// element marked xsi:nil instead of being left out, and such an element reads back
                /// as null.
                /// </summary>
                private ProductData productField;
                
                /// <summary>
                /// A Resources element may sit here beside Product, and ProductData has its own
                /// Resources of the same type, so a document can carry resources at either level.
                /// </summary>
                private ResourceData resourceField;

                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Product", IsNullable = true)]
                public ProductData Product
                {
                        get { return this.productField; }
                        set { this.productField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Resources", IsNullable = true)]
                public ResourceData Resources
                {
                        get { return this.resourceField; }
                        set { this.resourceField = value; }
                }
        }
        
       
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class ProductData
        {
                
                /// <summary>
                /// Id and Name come from attributes of the Product element. Every other member of
                /// ProductData maps to child elements.
                /// </summary>
                private string idField;
                
                private string nameField;
                
                /// <summary>
                /// Each CustomAction child of Product becomes one entry. The XmlElement name is
                /// singular and no wrapper element surrounds the list.
                /// </summary>
                private CustomActionData[] customActionField;
                
                /// <summary>
                /// Filled from repeated Property children, one PropertyData each, in document
                /// order.
                /// </summary>
                private PropertyData[] propertyField;
                
                /// <summary>
                /// Null when the Product element has no UI child, and the same holds for the two
                /// sequences below.
                /// </summary>
                private UIData uiField;
                
                /// <summary>
                /// The XML element is InstallUISequence, not UISequence, and the one below is
                /// InstallExecuteSequence. Both use SequenceData, so their Custom, Show and Action
                /// children share one shape.
                /// </summary>
                private SequenceData uiSequenceField;
                
                private SequenceData executeSequenceField;
                
                private ResourceData _resourceData;
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Id")]
                public string Id
                {
                        get { return this.idField; }
                        set { this.idField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Name")]
                public string Name
                {
                        get { return this.nameField; }
                        set { this.nameField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("CustomAction")]
                public CustomActionData[] CustomActions
                {
                        get { return this.customActionField; }
                        set { this.customActionField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Property")]
                public PropertyData[] Properties
                {
                        get { return this.propertyField; }
                        set { this.propertyField = value; }
		}
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("UI")]
                public UIData UI
                {
                        get { return this.uiField; }
                        set { this.uiField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("InstallUISequence")]
                public SequenceData UISequence
                {
                        get { return this.uiSequenceField; }
                        set { this.uiSequenceField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("InstallExecuteSequence")]
                public SequenceData ExecuteSequence
                {
                        get { return this.executeSequenceField; }
                        set { this.executeSequenceField = value; }
                }

                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Resources")]
                public ResourceData Resources
                {
                        get { return this._resourceData; }
                        set { this._resourceData = value; }
                }
        }
        

        /// <summary>
        /// Owner and owner both equal 0, and None and none both equal 2, so either spelling gives
        /// the same value. No member has the value 1. A Dialog without an Owner attribute keeps
        /// Owner, the zero value.
        /// </summary>
        public enum DialogOwner { Owner, owner = 0, None = 2, none = 2}
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class DialogData
        {
                
                /// <summary>
                /// Position and size are plain ints from the X, Y, Width and Height attributes. An
                /// absent attribute leaves 0, negative numbers are stored as given, and text that
                /// is not an integer makes deserialization throw.
                /// </summary>
                private int xField;
                
                private int yField;
                
                private int widthField;
                
                private int heightField;
                
                /// <summary>
                /// Id is kept exactly as read, and nothing in these types checks that dialog Ids
                /// are unique.
                /// </summary>
                private string idField;
                
                private string titleField;
                
                /// <summary>
                /// TextStyle is the raw attribute string, and nothing here resolves it to a
                /// TextStyleData.
                /// </summary>
                private string textStyleField;
                
                /// <summary>
                /// An absent Modeless or LockStop attribute leaves YesNoType.Default, which is 0
                /// and so distinct from an explicit No, which is 2.
                /// </summary>
                private YesNoType modelessField;

                private System.Xml.XmlAttribute[] anyAttributesField;
                
                /// <summary>
                /// A Collection rather than an array, so controls can be added or removed in place
                /// after loading. It is filled from repeated Control children of the Dialog
                /// element.
                /// </summary>
                private System.Collections.ObjectModel.Collection<ControlData> controlField;

                private DialogOwner ownerField;


                private YesNoType lockStopField;

                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Id")]
                public string Id
                {
                        get { return this.idField; }
                        set { this.idField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("X")]
                public int X
                {
                        get { return this.xField; }
                        set { this.xField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Y")]
                public int Y
                {
                        get { return this.yField; }
                        set { this.yField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Width")]
                public int Width
                {
                        get { return this.widthField; }
                        set { this.widthField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Height")]
                public int Height
                {
                        get { return this.heightField; }
                        set { this.heightField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Title")]
                public string Title
                {
                        get { return this.titleField; }
                        set { this.titleField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("TextStyle")]
                public string TextStyle
                {
                        get { return this.textStyleField; }
                        set { this.textStyleField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Modeless")]
                public YesNoType Modeless
                {
                        get { return this.modelessField; }
                        set { this.modelessField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttribute("Owner")]
                public DialogOwner Owner
                {
                        get { return this.ownerField; }
                        set { this.ownerField = value; }
                }


                /// <remarks/>
                [System.Xml.Serialization.XmlAttribute("LockStop")]
                public YesNoType LockStop
                {
                        get { return this.lockStopField; }
                        set { this.lockStopField = value; }
                }

                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Control")]
                public System.Collections.ObjectModel.Collection<ControlData> Controls
                {
                        get { return this.controlField; }
                        set { this.controlField = value; }
                }

		/// <summary>
		/// SavePosition and IgnoreCloseButton are strings, not YesNoType, so their attribute text
		/// is kept exactly as written and nothing here checks or converts it.
		/// </summary>
		private string savePositionField;

                /// <remarks/>
                [System.Xml.Serialization.XmlAttribute("SavePosition")]
                public string SavePosition
                {
                        get { return this.savePositionField; }
                        set { this.savePositionField = value; }
                }

		private string ignoreCloseButtonField;
		/// <remark/>
		[System.Xml.Serialization.XmlAttribute("IgnoreCloseButton")]
		public string IgnoreCloseButton
		{
			get { return this.ignoreCloseButtonField; }
			set { this.ignoreCloseButtonField = value; }
		}
		/// <remarks>
		/// Keep any other attributes.
		/// </remarks>
                [System.Xml.Serialization.XmlAnyAttributeAttribute]
                public System.Xml.XmlAttribute[] AnyAttributes
                {
                        // Named attributes such as X or Title never land here, only attributes
                        // with no matching property. They are written back out when the dialog is
                        // serialized.
                        get { return this.anyAttributesField; }
                        set { this.anyAttributesField = value; }
                }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class ControlData
        {
                
                /// <summary>
                /// Coordinates, size and TabIndex follow the same int rules as in DialogData: 0
                /// when absent, and an exception when the text is not an integer.
                /// </summary>
                private int xField;
                
                private int yField;
                
                private int widthField;
                
                private int heightField;
                
                /// <summary>
                /// The Id is stored as read, and duplicate Ids among controls are not detected
                /// here.
                /// </summary>
                private string idField;
                
                /// <summary>
                /// Type is free text from the Type attribute, and no enum restricts it.
                /// </summary>
                private string typeField;
                
                private string textField;
                
                private string textStyleField;
                
                /// <summary>
                /// Enabled, Visible, Default, Cancel and TabStop are YesNoType, so an absent
                /// attribute stays Default (0) rather than No (2).
                /// </summary>
                private YesNoType enabledField;
                
                private YesNoType visibleField;
                
                /// <summary>
                /// Backs the Default property, whose attribute name is the same word as the
                /// YesNoType member, so Default="Default" is a valid pair and yields 0.
                /// </summary>
                private YesNoType isDefaultField;
                
                private YesNoType isCancelledField;
                
                private YesNoType tabStopField;
                
                /// <summary>
                /// Every control without a TabIndex attribute gets 0, so this value alone gives no
                /// order among such controls.
                /// </summary>
                private int tabIndexField;
                
                /// <summary>
                /// As in DialogData, attributes of a Control element that match no named property
                /// are kept here instead of being dropped.
                /// </summary>
                private System.Xml.XmlAttribute[] anyAttributesField;
                
                /// <summary>
                /// Publish, Subscribe and Condition children fill three separate arrays, so their
                /// order relative to each other is not kept. Within each kind, the order follows
                /// the document.
                /// </summary>
                private PublishData[] publishsField;
                
                private SubscribeData[] subscribesField;
                
                private ConditionData[] conditionsField;
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Id")]
                public string Id
                {
                        get { return this.idField; }
                        set { this.idField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Type")]
                public string Type
                {
                        get { return this.typeField; }
                        set { this.typeField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("X")]
                public int X
                {
                        get { return this.xField; }
                        set { this.xField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Y")]
                public int Y
                {
                        get { return this.yField; }
                        set { this.yField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Width")]
                public int Width
                {
                        get { return this.widthField; }
                        set { this.widthField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Height")]
                public int Height
                {
                        get { return this.heightField; }
                        set { this.heightField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Text")]
                public string Text
                {
                        get { return this.textField; }
                        set { this.textField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("TextStyle")]
                public string TextStyle
                {
                        get { return this.textStyleField; }
                        set { this.textStyleField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("TabStop")]
                public YesNoType TabStop
                {
                        get { return this.tabStopField; }
                        set { this.tabStopField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("TabIndex")]
                public int TabIndex
                {
                        get { return this.tabIndexField; }
                        set { this.tabIndexField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Enabled")]
                public YesNoType Enabled
                {
                        get { return this.enabledField; }
                        set { this.enabledField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Visible")]
                public YesNoType Visible
                {
                        get { return this.visibleField; }
                        set { this.visibleField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Default")]
                public YesNoType Default
                {
                        get { return this.isDefaultField; }
                        set { this.isDefaultField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Cancel")]
                public YesNoType Cancel
                {
                        get { return this.isCancelledField; }
                        set { this.isCancelledField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Publish")]
                public PublishData[] Publishes
                {
                        get { return this.publishsField; }
                        set { this.publishsField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Subscribe")]
                public SubscribeData[] Subscribes
                {
                        get { return this.subscribesField; }
                        set { this.subscribesField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Condition")]
                public ConditionData[] Conditions
                {
                        get { return this.conditionsField; }
                        set { this.conditionsField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAnyAttributeAttribute()]
                public System.Xml.XmlAttribute[] AnyAttributes
                {
                        get { return this.anyAttributesField; }
                        set { this.anyAttributesField = value; }
                }
        }
        /// <summary>
        /// Each capitalised member equals its lowercase twin: Disable and disable are 0, Enable and
        /// enable 1, Show and show 2, Hide and hide 3. Enable takes 1 because it follows disable =
        /// 0. ConditionData.Action is a string, so reading XML does not check Action against this
        /// enum.
        /// </summary>
        public enum ConditionActions {Disable, disable = 0, Enable, enable = 1, Show, show = 2, Hide, hide = 3 };
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class ConditionData
        {
                /// <summary>
                /// For &lt;Condition Action="Hide"&gt;A = 1&lt;/Condition&gt;, Action is "Hide",
                /// Value stays null because no Value attribute is given, and Condition is "A = 1"
                /// from the element text.
                /// </summary>
                private string actionField;
                
                private string valueField;
                
                private string conditionField;

                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Action")]
                public string Action
                {
                        get { return this.actionField; }
                        set { this.actionField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttribute("Value")]
                public string Value
                {
                        get { return this.valueField; }
                        set { this.valueField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlTextAttribute()]
                public string Condition
                {
                        get { return this.conditionField; }
                        set { this.conditionField = value; }
                }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class PublishData
        {
                
                /// <summary>
                /// For &lt;Publish Event="E" Value="V"&gt;C&lt;/Publish&gt;, Event is "E", Value is
                /// "V" and Condition is "C". Property, backed by nameField, stays null because the
                /// element has no Property attribute.
                /// </summary>
                private string nameField;
                
                private string eventField;
                
                private string valueField;
                
                private string conditionField;

                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Event")]
                public string Event
                {
                        get { return this.eventField; }
                        set { this.eventField = value; }
                }

                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Property")]
                public string Property
                {
                        get { return this.nameField; }
                        set { this.nameField = value; }
                }

                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Value")]
                public string Value
                {
                        get { return this.valueField; }
                        set { this.valueField = value; }
                }

                /// <remarks/>
                [System.Xml.Serialization.XmlTextAttribute()]
                public string Condition
                {
                        get { return this.conditionField; }
                        set { this.conditionField = value; }
                }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class SubscribeData {
                
                /// <summary>
                /// nameField backs Attribute, read from the Attribute attribute. With Event, it is
                /// the only value a Subscribe element carries, and the element has no text or
                /// condition.
                /// </summary>
                private string nameField;
                
                private string eventField;

                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Event")]
                public string Event
                {
                        get { return this.eventField; }
                        set { this.eventField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Attribute")]
                public string Attribute
                {
                        get { return this.nameField; }
                        set { this.nameField = value; }
                }
        }

        
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class CustomActionData {
                
                /// <summary>
                /// Name, Type, Path and Asyn are all attributes kept as strings, so Asyn is not
                /// parsed to a boolean and any spelling is stored unchanged.
                /// </summary>
                private string nameField;
                
                private string typeField;

                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Name")]
                public string Name
                {
                        get { return this.nameField; }
                        set { this.nameField = value; }
                }

                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Type")]
                public string Type
                {
                        get { return this.typeField; }
                        set { this.typeField = value; }
                }


		/// <summary>
		/// Path and Asyn are declared after the properties above but still map to attributes, and
		/// attribute order carries no meaning, so where they sit in the class does not change the
		/// XML.
		/// </summary>
		private string pathField;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("Path")]
		public string Path
		{
			get { return this.pathField; }
			set { this.pathField = value; }
		}


		private string asynField;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("Asyn")]
		public string Asyn
		{
			get { return this.asynField; }
			set { this.asynField = value; }
		}
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class PropertyData {
                
                /// <summary>
                /// Id and Value come from attributes of a Property element. Value is kept as text
                /// whatever it looks like, and an absent attribute stays null.
                /// </summary>
                private string idField;
                
                private string valueField;

                /// <remarks/>
                [System.Xml.Serialization.XmlAttribute("Id")]
                public string Id
                {
                        get { return this.idField; }
                        set { this.idField = value; }
                }

                /// <remarks/>
                [System.Xml.Serialization.XmlAttribute("Value")]
                public string Value
                {
                        get { return this.valueField; }
                        set { this.valueField = value; }
                }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class UIData
        {
                
                /// <summary>
                /// TextStyle and Dialog children of the UI element fill these two arrays in
                /// document order.
                /// </summary>
                private TextStyleData[] textStyleField;
                
                /// <summary>
                /// Dialogs is an array, unlike DialogData.Controls, so adding a dialog after
                /// loading means assigning a new, larger array.
                /// </summary>
                private DialogData[] dialogField;

                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("TextStyle")]
                public TextStyleData[] TextStyles
                {
                        get { return this.textStyleField; }
                        set { this.textStyleField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Dialog")]
                public DialogData[] Dialogs
                {
                        get { return this.dialogField; }
                        set { this.dialogField = value; }
                }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class TextStyleData
        {
                
                private string idField;
                
                /// <summary>
                /// Backs FaceName, whose attribute is named FaceName, not Name.
                /// </summary>
                private string nameField;
                
                /// <summary>
                /// The initializer runs when XmlSerializer constructs the object, so a TextStyle
                /// without a Size attribute keeps 9. Size="10.5" reads as 10.5 because the type is
                /// float.
                /// </summary>
                private float sizeField = 9F;
                
                /// <summary>
                /// Red, Green and Blue are ints with no range check. Absent ones stay 0, and values
                /// above 255 or below 0 are stored as given.
                /// </summary>
                private int redField;
                
                private int greenField;
                
                private int blueField;
                
                /// <summary>
                /// Bold and Italic stay YesNoType.Default when their attributes are absent.
                /// </summary>
                private YesNoType boldField;
                
                private YesNoType italicField;
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Id")]
                public string Id
                {
                        get { return this.idField; }
                        set { this.idField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("FaceName")]
                public string FaceName
                {
                        get { return this.nameField; }
                        set { this.nameField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Size")]
                public float Size
                {
                        get { return this.sizeField; }
                        set { this.sizeField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Red")]
                public int Red
                {
                        get { return this.redField; }
                        set { this.redField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Green")]
                public int Green
                {
                        get { return this.greenField; }
                        set { this.greenField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Blue")]
                public int Blue
                {
                        get { return this.blueField; }
                        set { this.blueField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Bold")]
                public YesNoType Bold
                {
                        get { return this.boldField; }
                        set { this.boldField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Italic")]
                public YesNoType Italic
                {
                        get { return this.italicField; }
                        set { this.italicField = value; }
                }
        }
        /// <summary>
        /// Default is 0, Yes and yes are 1, and No and no are 2, because No follows yes = 1. An
        /// unset field therefore reads as Default, which can be told apart from an explicit No.
        /// </summary>
        public enum YesNoType { Default, Yes, yes =1, No, no = 2};
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class SequenceData
        {
                
                /// <summary>
                /// Custom and Action elements both become ActionItemData but go to separate arrays,
                /// and Show elements go to a third. The interleaving of the three kinds is
                /// therefore lost on reading, and only the Sequence numbers give an order across
                /// them.
                /// </summary>
                private ActionItemData[] customActionsField;
                
                private ShowItemData[] dialogsField;
                
                private ActionItemData[] actionsField;

                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Custom")]
                public ActionItemData[] CustomActions
                {
                        get { return this.customActionsField; }
                        set { this.customActionsField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Show")]
                public ShowItemData[] Dialogs
                {
                        get { return this.dialogsField; }
                        set { this.dialogsField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlElementAttribute("Action")]
                public ActionItemData[] Actions
                {
                        get { return this.actionsField; }
                        set { this.actionsField = value; }
                }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class ActionItemData
        {
                
                private string actionField;
                
                /// <summary>
                /// Sequence is an int attribute: 0 when absent, and text that is not an integer,
                /// such as "10a", makes deserialization throw.
                /// </summary>
                private int sequenceField;
                
                /// <summary>
                /// The element text becomes Condition, so &lt;Action Action="X" Sequence="5"&gt;NOT
                /// Installed&lt;/Action&gt; gives Action "X", Sequence 5 and Condition "NOT
                /// Installed".
                /// </summary>
                private string conditionField;

                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Action")]
                public string Action
                {
                        get { return this.actionField; }
                        set { this.actionField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Sequence")]
                public int Sequence
                {
                        get { return this.sequenceField; }
                        set { this.sequenceField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlTextAttribute()]
                public string Condition
                {
                        get { return this.conditionField; }
                        set { this.conditionField = value; }
                }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
        public class ShowItemData {
                
                /// <summary>
                /// Dialog is plain text from the Dialog attribute, and nothing in these types
                /// checks that it names one of the UI dialogs.
                /// </summary>
                private string dialogField;
                
                /// <summary>
                /// Follows the same rules as ActionItemData.Sequence: 0 when absent, and an
                /// exception on text that is not an integer.
                /// </summary>
                private int sequenceField;
                
                private string conditionField;

                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Dialog")]
                public string Dialog
                {
                        get { return this.dialogField; }
                        set { this.dialogField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlAttributeAttribute("Sequence")]
                public int Sequence
                {
                        get { return this.sequenceField; }
                        set { this.sequenceField = value; }
                }
                
                /// <remarks/>
                [System.Xml.Serialization.XmlTextAttribute()]
                public string Condition
                {
                        get { return this.conditionField; }
                        set { this.conditionField = value; }
                }
        }
}
