using System;
using System.Drawing;

namespace CommonControls.ThumbnailViewer
{
  /// <summary>
  /// Represents an abstract item that can be displayed in a thumbnail view. 
  /// This is an abstract class which derived class must implement the 
  /// <see>
  /// 	<cref>GetThumbnail</cref>
  /// </see>
  /// who is responsible for 
  /// retrieving the thumbnail image from the original item.
  /// </summary>
  public abstract class ThumbnailItem : ICloneable, IDisposable
  {
    #region Fields

    private object m_Item;
    private string m_Name;
    private bool m_Checked;
    private bool m_Selected;
    private bool m_Focused;
    private bool m_ThumbnailLoaded;
    private object m_Tag;
    private ThumbnailViewBase m_Owner;
    private bool m_Available = true;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a thumbnail item with the specified Name and Item.
    /// </summary>
    /// <param name="name">The name that will be displayed in the UI.</param>
    /// <param name="item">An object that represents the original source item.</param>
    protected ThumbnailItem(string name, object item)
    {
      // Item must never be null, because GetHashCode dereferences it. A null name becomes empty
      // for the same reason.
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      m_Name = name ?? string.Empty;
      m_Item = item;
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="item"></param>
    protected ThumbnailItem(ThumbnailItem item)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      m_Name = item.Name;
      m_Item = item.Item;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Retrieve the thumbnail image that will be displayed in UI. Derived
    /// class must implement this function. It should be implemented 
    /// to return a cached thumbnail image directly for the best performance.
    /// </summary>
    /// <returns>An <see cref="Image"/> which will be displayed in UI.</returns>
    public abstract Image GetThumbnail(Size thumbnailSize);

    public abstract Image GetImage(Size bitmapSize);

    public abstract Image LoadThumbnail(Size thumbnailSize);

    public abstract object Clone();

    public abstract ThumbnailItem CloneItem();

 
    #endregion

    #region Public properties

    /// <summary>
    /// The Name is the most likely text that will be displayed in the UI
    /// together with the thumbnail image. The name of an item must 
    /// allow duplicates, which means there can be more than one 
    /// items having the same name in an thumbnail view.
    /// </summary>
    /// <value>A <see cref="String"/> value that represents the name of an item.</value>
    public virtual string Name
    {
      get { return m_Name; }
      set
      {
        if(value == null)
        {
          throw new ArgumentNullException("value");
        }

        m_Name = value;
      }
    }

    /// <summary>
    /// The Item is the original object which can be an image, a file name, a 
    /// url, or even a database id, it acts as a reference for the item to 
    /// retrive the original image.
    /// </summary>
    public virtual object Item 
    {
      get
      {
        return m_Item;
      }
      set
      {
        if(value == null)
        {
          throw new ArgumentNullException("value");
        }

        m_Item = value;
      }
    }

    /// <summary>
    /// Tag is a user-defiend value that can accompany with the item.
    /// </summary>
    public virtual object Tag  
    {
      get
      {
        return m_Tag;
      }
      set
      {
        m_Tag = value;
      }
    }

    /// <summary>
    /// The <c>Selected</c> property indicate whether an item is selected
    /// in the view.
    /// </summary>
    public virtual bool Selected
    {
      get
      {
        return m_Selected;
      }
      // The owner can veto the change; the value is stored only if OnItemSelectedChanging returns
      // false, and the changed notice then follows.
      set
      {
        if(m_Selected == value)
        {
          return;
        }

        ThumbnailViewBase owner = Owner;
        if(owner != null) 
        {
          bool cancel = owner.OnItemSelectedChanging(this);
          if(cancel)
          {
            return;
          }
        }

        m_Selected = value;
        if(owner != null)
        {
          owner.OnItemSelectedChanged(this);
        }
      }
    }

    /// <summary>
    /// The <c>Checked</c> property indicate whether an item is checked
    /// in the view.
    /// </summary>
    public virtual bool Checked
    {
      get
      {
        return m_Checked;
      }
      set
      {
        if(m_Checked == value)
        {
          return;
        }

        // Unlike Selected, checking cannot be cancelled; the owner is told after the value is
        // stored.
        m_Checked = value;
        ThumbnailViewBase owner = Owner;
        if(owner != null)
        {
          owner.OnItemCheckedChanged(this); 
        }
      }
    }

    /// <summary>
    /// The <c>Focused</c> property indicate whether an item is focused
    /// in the view.
    /// </summary>
    public bool Focused
    {
      get
      {
        return m_Focused;
      }
      set
      {
        if(m_Focused == value)
        {
          return;
        }

        m_Focused = value;
        ThumbnailViewBase owner = Owner;
        if(owner != null)
        {
          owner.OnItemFocusedChanged(this); 
        }
      }
    }

    public bool ThumbnailLoaded
    {
      get
      {
        return m_ThumbnailLoaded;
      }
      set
      {
        m_ThumbnailLoaded = value;
      }
    }

    public virtual bool Available
    {
      get
      {
        return m_Available;
      }
      set
      {
        m_Available = value;
      }
    }

    /// <summary>
    /// This property back-references to the owner thumbnail
    /// view.
    /// </summary>
    protected internal ThumbnailViewBase Owner
    {
      get
      {
        return m_Owner;
      }
      set
      {
        m_Owner = value;
      }
    }

    #endregion

    /// <summary>
    /// Reference comparison by default; derived items holding values such as strings should
    /// override this.
    /// </summary>
    public virtual bool ItemEquals(object item)
    {
      return item == Item;
    }

    #region Protected methods

    /// <summary>
    /// This method gets called every time when a item's thumbnail image
    /// has changed.
    /// </summary>
    protected virtual void OnThumbnailChanged()
    {
      if(Owner != null)
      {
        Owner.RefreshThumbnail(this);
      }
    }

    #endregion

    #region Overrides

    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// Equal items must have equal hash codes. GetHashCode uses Name and Item, so an override of
    /// ItemEquals that compares by value should keep Item's hash consistent.
    /// </summary>
    public override bool Equals(object obj)
    {
      ThumbnailItem item = obj as ThumbnailItem;
      if (item == null)
      {
        return false;
      }

      return Name == item.Name && ItemEquals(item.Item);
    }

    /// <summary>
    /// The sum can overflow; in an unchecked context it wraps, which still gives a valid hash.
    /// Changing Name or Item while the item is a hashtable key makes it unreachable.
    /// </summary>
    public override int GetHashCode()
    {
      return Name.GetHashCode() + Item.GetHashCode();
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// ThumbnailLoaded is cleared first so the loader treats the item as needing a new load.
    /// </summary>
    public void Dispose()
    {
      ThumbnailLoaded = false;
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // for derived class to override
    }

    ~ThumbnailItem()
    {
      Dispose(false);
    }

    #endregion
  } // End of class ThumbnailItem
} // End of namespace ThumbnailViewer
