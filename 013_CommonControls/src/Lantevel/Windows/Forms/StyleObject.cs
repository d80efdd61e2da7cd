using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Lantevel.Windows.Forms
{
  /// <summary>
  /// Base for all object that have child objects
  /// Adds event raising that allows to monitor changes in children objects
  /// without attaching event handlers to every single child object
  /// </summary>
  public abstract class StyleObject : INotifyPropertyChanged
  {
    /// <summary>
    /// Not serialized, so objects loaded from XML have no parent until one is assigned.
    /// </summary>
    private StyleObject _parent;

    /// <summary>
    /// Parent object for "containment" relations between objects
    /// This is not related to visual parent/child relation
    /// </summary>    
    [XmlIgnore]        // do not serialize reference to parent object
    [Browsable(false)] // do not show on property grid
    [EditorBrowsable(EditorBrowsableState.Never)] // do not show in intellisense
    public StyleObject Parent
    {
      get { return _parent; }
      // Setting Parent raises no event; notices from this object climb only through this
      // reference.
      set { _parent = value; }
    }    

    /// <summary>
    /// PropertyChanged event is raised when one of the properties changes
    /// for object or for any children
    /// <remarks>
    /// Classes inheriting from StyleObject should call OnPropertyChanged
    /// after updating value of every property
    /// </remarks>
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises PropertyChanged event
    /// </summary>
    /// <param name="propertyName">Name of the changed property</param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      // The event is null when nothing is subscribed.
      if(PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
      
      // call OnChildPropertyChanged to generate event on parent object
      OnChildPropertyChanged(this, propertyName); 
    }

    /// <summary>
    /// ChildPropertyChanged event is raised when one of the properties
    /// changes on child object.
    /// <remarks>
    /// Classes inheriting from StyleObject should call OnChildPropertyChanged
    /// after updating value of every property on every child object
    /// </remarks>
    /// </summary>
    /// <remarks>
    /// Handlers attached to this event don't have to subscribe to
    /// PropertyChanged event of all containment hierarchy
    /// </remarks>
    public event ChildPropertyChangedEventHandler ChildPropertyChanged;


    /// <summary>
    /// Raises ChildPropertyChanged event
    /// </summary>
    /// <remarks>Raises event on all parent containment objects</remarks>
    /// <param name="subObject">Child object that raised PropertyChanged event</param>
    /// <param name="propertyName">Name of the changed property</param>
    protected virtual void OnChildPropertyChanged(StyleObject subObject, string propertyName)
    {
      if (ChildPropertyChanged != null) {
        ChildPropertyChanged(this, 
                            new ChildPropertyChangedEventArgs(subObject, propertyName));
      }
      // propagate event to parent object
      if (this.Parent != null) {
        this.Parent.OnChildPropertyChanged(subObject, propertyName);      
      }
    }


  }

  /// <summary>
  /// Defines method that handles ChildPropertyChanged event
  /// </summary>
  public delegate void ChildPropertyChangedEventHandler(object sender,
    ChildPropertyChangedEventArgs e);

  /// <summary>
  /// Event payload for ChildPropertyChanged event
  /// </summary>
  public class ChildPropertyChangedEventArgs : PropertyChangedEventArgs
  {
    private StyleObject _subObject;

    /// <summary>
    /// Child object that changed its property
    /// </summary>
    public StyleObject SubObject
    {
      get { return _subObject; }
    }

    /// <summary>
    /// Creates ChildPropertyChangedEventArgs
    /// </summary>
    /// <param name="subObject">Child object that changed its property</param>
    /// <param name="propertyName">Name of the changed property</param>
    public ChildPropertyChangedEventArgs(StyleObject subObject, 
                                          string propertyName) : base (propertyName)
    {
      // This is the object where the change started, not necessarily the sender's direct child.
      this._subObject = subObject;
    }
  }
}
