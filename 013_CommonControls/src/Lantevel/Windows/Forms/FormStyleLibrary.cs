using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Lantevel.Windows.Forms
{
  /// <summary>
  /// Collection of form styles
  /// </summary>
  [XmlRoot("styleLibrary")]
  public class FormStyleLibrary : StyleObject
  {
    /// <summary>
    /// Array of styles inside library
    /// </summary>
    [XmlArray("styles"),
    Description("List of styles contained in this library"),
   ]
    public List<FormStyle> Styles
    {
      // There is no setter, so on load XmlSerializer adds items to this existing list. The field
      // initializer keeps it non-null.
      get { return _styles; }      
    }



    /// <summary>
    /// Version of Xml Schema the style library was saved
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), 
    Browsable(false),
    XmlAttribute("schemaVersion"),
    Description("Version of Xml Schema the style library was saved"),
    ]
    public string SchemaVersion
    {
      get { return _version; }
      set { _version = value; }
    }

    /// <summary>
    /// Name of default style in this library
    /// </summary>
    [XmlAttribute("defaultStyleName")]
    [Description("Name of default style in this library")]
    public string DefaultStyleName
    {
      get { return _defaultStyleName; }
      set { _defaultStyleName = value; }
    }



    /// <summary>
    /// Loads library of styles from xml file
    /// </summary>
    /// <param name="stream">stream from which style library should be loaded</param>
    /// <returns>style library</returns>
    [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", 
    MessageId = "reader")]
    internal static FormStyleLibrary Load(Stream stream)
    {
      // With default reader settings, disposing the reader leaves the stream open; the caller
      // still owns it.
      using (XmlReader reader = XmlReader.Create(stream))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(FormStyleLibrary));
        // Malformed XML makes Deserialize throw InvalidOperationException, which reaches the
        // caller.
        FormStyleLibrary library = (FormStyleLibrary)serializer.Deserialize(reader);
        return library;        
      }      
    }

    /// <summary>
    /// Saves library to stream
    /// </summary>
    /// <param name="stream">stream where style library should be serialized</param>
    [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times",
    Justification="Bug with using() {CA2202} violation")]
    internal void Save(Stream stream)
    {
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true; // prettify xml file
      // Disposing the writer flushes the XML into the stream but leaves the stream open for the
      // caller.
      using (XmlWriter writer = XmlWriter.Create(stream, settings))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(FormStyleLibrary));
        serializer.Serialize(writer, this);
      }      
    }



    /// <summary>
    /// List of all styles in the library
    /// </summary>
    private List<FormStyle> _styles = new List<FormStyle>();

    /// <summary>
    /// These values stay in place when the loaded XML lacks the matching attribute.
    /// </summary>
    private string _version = "1.0";
    private string _defaultStyleName = "Default";
  }
}
