/*
 * Builds a document's page layout from rectangle templates read from XML, and falls back to
 * automatic tiling when no template applies. The constructor loads the templates once, either from
 * the given file or, if that path does not exist, from an XML resource embedded in the assembly
 * that holds Utilities. Each template is keyed by a paper size and a print size in inches. It
 * holds an album list and an optional optimized list of rectangles in hundredths of an inch.
 * BuildDocument looks up the template for the document's current sizes, picks one of its lists
 * from the settings, and copies it into the document's page layouts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Drawing;
using System.Globalization;


namespace Inkjet.Printing.Layout
{
    /// <summary>
    /// Print Documnet layout base-class.
    /// </summary>
    internal class TemplateDocumentLayout : IDocumentLayout
    {
        #region Fields

        /// <summary>
        /// Set once a load has finished, or when no path was given, so later LoadLayout calls
        /// return at once.
        /// </summary>
        private bool m_bLoaded;
        private readonly List<TemplateLayout> m_AllTemplateLayouts = new List<TemplateLayout>();

        #endregion Fields

        #region Constructros

        /// <summary>
        /// Initalizes a new instance of the TemplateDocumentLayout class.
        /// </summary>
        public TemplateDocumentLayout(string templateFile)
        {
            // Load failures are thrown out of the constructor. A null or empty path gives an
            // instance with no templates, whose BuildDocument always uses automatic tiling.
            LoadLayout(templateFile);
        }

        #endregion Constructros

        #region Internal Method

        private void LoadLayout(string filePath)
        {
            System.Diagnostics.Trace.WriteLine("LoadLayout");
            if (m_bLoaded) return;

            if (string.IsNullOrEmpty(filePath))
            {
                m_bLoaded = true;
                return;
            }


            // A path that names no existing file is not an error by itself: the embedded template
            // resource is used instead.
            if (!File.Exists(filePath))
            {
                bool getResourceStreamSuccess = false;
                
                //load configure from resource
                Assembly resourceAssembly = Assembly.GetAssembly(typeof (Utilities));
                if (resourceAssembly != null)
                {
                    try
                    {
                        using (Stream fileStream = resourceAssembly.GetManifestResourceStream("Inkjet.Printing.XML.PrintTemplates.xml"))
                        {
                            // The flag is set whenever no resource stream is available, here or
                            // when no assembly is found, and it then leads to the 'config file
                            // path is not valid' exception below.
                            if (fileStream == null)
                            {
                                getResourceStreamSuccess = true;
                            }
                            else
                            {
                                LoadTemplateFromFileStream(fileStream);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure while reading or parsing the resource, malformed XML
                        // included, comes out as this ArgumentException.
                        throw new ArgumentException("can not get template from resourceAssembly");
                    }
                }
                else
                {
                    getResourceStreamSuccess = true;
                }

                if (getResourceStreamSuccess)
                {
                    throw new ArgumentException("config file path is not valid");
                }
            }
            else
            {
                //load configure file
                using(Stream fileStream = File.OpenRead(filePath))
                {
                    if(fileStream == null)
                        throw new ArgumentException("Load print templates file failed.");

                    // Unlike on the resource path, parse errors from a file on disk propagate
                    // unchanged.
                    LoadTemplateFromFileStream(fileStream);
                }
            }
            // Reached only after a successful load, so a failed load leaves m_bLoaded false.
            m_bLoaded = true;
        }

        private void LoadTemplateFromFileStream(Stream fileStream)
        {
            // Clearing first means the list only ever holds templates from one source.
            m_AllTemplateLayouts.Clear();
            XmlDocument configXmlDocment = new XmlDocument();
            // With no resolver, external DTDs or entities named in the file are not fetched.
            configXmlDocment.XmlResolver = null;

            //load template file
            configXmlDocment.Load(fileStream);

            // Every PageSize element at any depth is read. Its Size attribute, like each
            // template's, is 'width x height' in inches, such as '4 x 6', matching the
            // DocumentSettings sizes it is later compared with.
            XmlNodeList sizeNodeList = configXmlDocment.SelectNodes("//PageSize");
            foreach (XmlNode pageSizeNode in sizeNodeList)
            {
                SizeF paperSize =
                    ParseDimensions(pageSizeNode.Attributes["Size"].Value);

                // Every child node, comments included, is read as a template and must carry a Size
                // attribute.
                foreach (XmlNode templateNode in pageSizeNode.ChildNodes)
                {
                    SizeF printSize =
                    ParseDimensions(templateNode.Attributes["Size"].Value);

                    TemplateLayout templateLayout = new TemplateLayout();
                    templateLayout.PaperSize = paperSize;
                    templateLayout.PrintSize = printSize;

                    XmlNodeList dataNodeList = templateNode.ChildNodes;

                    // The first child holds the album rectangles. Each of its children has inner
                    // text 'x,y,width,height', for example '0,0,200,300'.
                    XmlNode templateDataNode = dataNodeList[0];
                    for (XmlNode itemNode = templateDataNode.FirstChild; itemNode != null; itemNode = itemNode.NextSibling)
                    {
                        templateLayout.AlbumRectangles.Add(ParseLayout(itemNode.InnerText));
                    }


                    // A second child is optional. Without it OptimizedRectangles stays empty,
                    // which sends cutting-optimized documents to automatic tiling.
                    if (templateNode.ChildNodes.Count > 1)
                    {
                        XmlNode autoLayoutDataNode = dataNodeList[1];
                        for (XmlNode itemNode = autoLayoutDataNode.FirstChild; itemNode != null; itemNode = itemNode.NextSibling)
                        {
                            templateLayout.OptimizedRectangles.Add(ParseLayout(itemNode.InnerText));
                        }
                    }

                    m_AllTemplateLayouts.Add(templateLayout);
                }
            }

        }

        private static RectangleF ParseLayout(string layout)
        {
            // Only the first four comma-separated values are used, and fewer than four throw
            // IndexOutOfRangeException. InvariantCulture requires '.' as the decimal mark in every
            // locale.
            string[] mVals = layout.Split(new char[] { ',' });
            return new RectangleF(
                float.Parse(mVals[0], CultureInfo.InvariantCulture),
                float.Parse(mVals[1], CultureInfo.InvariantCulture),
                float.Parse(mVals[2], CultureInfo.InvariantCulture),
                float.Parse(mVals[3], CultureInfo.InvariantCulture));
        }

        private static SizeF ParseDimensions(string dimensions)
        {
            // Splits only on a lowercase 'x' and trims spaces, so '4 x 6' becomes 4 by 6.
            string[] widthAndHeight = dimensions.Split(new[] { 'x' });
            return new SizeF(float.Parse(widthAndHeight[0].Trim(), CultureInfo.InvariantCulture), float.Parse(widthAndHeight[1].Trim(), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The first template whose two sizes both equal the arguments exactly is returned, and
        /// null when none matches. Float equality means 4 and 4.0001 do not match.
        /// </summary>
        private TemplateLayout GetTemplateLayout(SizeF paperSize, SizeF printSize)
        {
            foreach (TemplateLayout template in m_AllTemplateLayouts)
            {
                if (template.PaperSize == paperSize
                    && template.PrintSize == printSize)
                {
                    return template;
                }
            }
            return null;
        }

        private List<RectangleF> GetTemplateLayout(SizeF paperSize, SizeF printSize, bool bAlbumLayout)
        {
            TemplateLayout template = GetTemplateLayout(paperSize, printSize);
            // Returns the template's own list. BuildDocument copies it with AddRange, so the page
            // layouts never share the template's list.
            return template == null ? null :
                (bAlbumLayout ? template.AlbumRectangles : template.OptimizedRectangles);
        }

        #endregion Internal Method

        #region Implementation of BuildDocument

        /// <summary>
        /// construct document's page layout.
        /// </summary>
        /// <param name="document">Document that needs to layout pages.</param>
        public void BuildDocument(ref Document document)
        {
            List<RectangleF> templateLayout;
            // A print size equal to the paper size uses the album list whatever
            // OptimizedForCutting says.
            if (document.DocumentSettings.PaperSize == document.DocumentSettings.PrintSize)
            {
                templateLayout =
                  GetTemplateLayout(document.DocumentSettings.PaperSize,
                                    document.DocumentSettings.PrintSize, true);
            }
            else if (document.DocumentSettings.OptimizedForCutting)
            {
                // Only when the print size differs and cutting is requested is the optimized list
                // used.
                templateLayout =
                GetTemplateLayout(document.DocumentSettings.PaperSize,
                                  document.DocumentSettings.PrintSize, false);
            }
            else
            {
                templateLayout =
                GetTemplateLayout(document.DocumentSettings.PaperSize,
                                  document.DocumentSettings.PrintSize, true);
            }
            // No template, or a chosen list that is empty, falls back to the same tiling that
            // AutomaticDocumentLayout uses.
            if (templateLayout == null || templateLayout.Count == 0)
            {

                // In hundredths of an inch, as the templates' rectangles (the sizes are inches).
                templateLayout = AutomaticDocumentLayout.GetPossibleRecs(new RectangleF(0, 0, document.DocumentSettings.PaperSize.Width * 100, document.DocumentSettings.PaperSize.Height * 100),
                                                  new SizeF(document.DocumentSettings.PrintSize.Width * 100, document.DocumentSettings.PrintSize.Height * 100));
            }

            document.PageLayouts.Clear();
            document.PageLayouts.AddRange(templateLayout);
        }

        #endregion Implementation of BuildDocument
    }
}
