using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// One installed printer as the installed-printers screens show it.
    /// </summary>
    public class InstalledPrinter
    {
        public string Name { get; set; }

        public string ShortName { get; set; }

        public string ConnectType { get; set; }

        public string IP { get; set; }

        public Bitmap Image { get; set; }
    }

    /// <summary>
    /// The list of installed printers: picture, name, model, connection and address of each.
    /// </summary>
    public class InstalledPrinterList : UserControl
    {
        private readonly ObservableCollection<InstalledPrinter> m_InstalledPrinters = new ObservableCollection<InstalledPrinter>();
        private readonly ListView m_ListView = new ListView();
        private readonly ImageList m_Images = new ImageList();

        public InstalledPrinterList()
        {
            m_Images.ImageSize = new Size(48, 48);
            m_ListView.Dock = DockStyle.Fill;
            m_ListView.View = View.Tile;
            m_ListView.TileSize = new Size(360, 56);
            m_ListView.LargeImageList = m_Images;
            m_ListView.Columns.Add("Name");
            m_ListView.Columns.Add("Model");
            m_ListView.Columns.Add("Connection");
            m_ListView.Columns.Add("IP");
            this.Controls.Add(m_ListView);
            m_InstalledPrinters.CollectionChanged += OnInstalledPrintersChanged;
        }

        public Collection<InstalledPrinter> InstalledPrinters
        {
            get { return m_InstalledPrinters; }
        }

        private void OnInstalledPrintersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            m_ListView.BeginUpdate();
            m_ListView.Items.Clear();
            m_Images.Images.Clear();
            foreach (InstalledPrinter printer in m_InstalledPrinters)
            {
                if (printer.Image != null)
                {
                    m_Images.Images.Add(printer.Image);
                }
                ListViewItem item = new ListViewItem(new string[] { printer.Name, printer.ShortName, printer.ConnectType, printer.IP });
                item.ImageIndex = printer.Image != null ? m_Images.Images.Count - 1 : -1;
                m_ListView.Items.Add(item);
            }
            m_ListView.EndUpdate();
        }
    }
}
