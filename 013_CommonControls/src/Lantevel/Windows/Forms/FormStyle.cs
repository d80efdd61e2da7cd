using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Lantevel.Windows.Forms
{
  /// <summary>
  /// Appearance of a custom-bordered form: the frame image, the caption buttons, the title and
  /// the paddings of the client area and the icon.
  /// </summary>
  public class FormStyle : StyleObject
  {
    private readonly FormImageStyle _normalState = new FormImageStyle();
    private readonly FormButtonStyle _closeButton = new FormButtonStyle();
    private readonly FormButtonStyle _maximizeButton = new FormButtonStyle();
    private readonly FormButtonStyle _minimizeButton = new FormButtonStyle();
    private readonly FormButtonStyle _restoreButton = new FormButtonStyle();
    private readonly FormButtonStyle _helpButton = new FormButtonStyle();

    /// <summary>
    /// Frame image of the form in its normal state.
    /// </summary>
    public FormImageStyle NormalState { get { return _normalState; } }

    public FormButtonStyle CloseButton { get { return _closeButton; } }

    public FormButtonStyle MaximizeButton { get { return _maximizeButton; } }

    public FormButtonStyle MinimizeButton { get { return _minimizeButton; } }

    public FormButtonStyle RestoreButton { get { return _restoreButton; } }

    public FormButtonStyle HelpButton { get { return _helpButton; } }

    [XmlIgnore]
    public Color TitleColor { get; set; }

    [XmlIgnore]
    public Color TitleShadowColor { get; set; }

    [XmlIgnore]
    public Font TitleFont { get; set; }

    public Padding TitlePadding { get; set; }

    /// <summary>
    /// Width of the frame around the client area.
    /// </summary>
    public Padding ClientAreaPadding { get; set; }

    public Padding IconPadding { get; set; }
  }

  /// <summary>
  /// An image with the way it fills its area.
  /// </summary>
  public class FormImageStyle : StyleObject
  {
    [XmlIgnore]
    public Image Image { get; set; }

    [DefaultValue(ImageSizeMode.Centered)]
    public ImageSizeMode SizeMode { get; set; }

    /// <summary>
    /// Edges of the image kept at their size when it is stretched.
    /// </summary>
    public Padding StretchMargins { get; set; }
  }

  /// <summary>
  /// A caption button: its size, margin and the image of each state.
  /// </summary>
  public class FormButtonStyle : StyleObject
  {
    private readonly FormImageStyle _normalState = new FormImageStyle();
    private readonly FormImageStyle _disabledState = new FormImageStyle();
    private readonly FormImageStyle _activeState = new FormImageStyle();
    private readonly FormImageStyle _hoverState = new FormImageStyle();

    public Size Size { get; set; }

    public Padding Margin { get; set; }

    public FormImageStyle NormalState { get { return _normalState; } }

    public FormImageStyle DisabledState { get { return _disabledState; } }

    public FormImageStyle ActiveState { get { return _activeState; } }

    public FormImageStyle HoverState { get { return _hoverState; } }
  }
}
