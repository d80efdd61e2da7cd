using System.Windows.Forms;
using System.ComponentModel;


namespace CommonControls.ListView {
    /// <summary>
    /// This class represents a column of a custom list view.
    /// </summary>
    public class CustomColumn : ColumnHeader {
        /// <summary>
        /// Create a column
        /// </summary>
        public CustomColumn() {
            this.InitializeComponent();
            this.Text = "ColumnHeader";
            this.Width = 60;
            this.TextAlign = HorizontalAlignment.Left;
            this.MinimumWidth = 40;
            this.MaximumWidth = -1;
        }

        private System.ComponentModel.IContainer components;
        [Category("Behavior - ObjectListView"),
         Description("What is the maximum width to which the user can resize this column?"),
         DefaultValue(-1)]
        public int MaximumWidth {
            // -1 means no upper limit. Any other value clamps the current Width at once.
            get { return this.maxWidth; }
            set {
                this.maxWidth = value;
                // We have to make sure that the existing value obeys the restriction
                if (this.maxWidth != -1 && this.Width > this.maxWidth)
                    this.Width = this.maxWidth;
            }
        }

        private int maxWidth = -1; // -1 means no maximum

        [Category("Behavior - ObjectListView"),
         Description("What is the minimum width to which the user can resize this column?"),
         DefaultValue(40)]
        public int MinimumWidth {
            get { return this.minWidth; }
            set {
                this.minWidth = value;
                // We have to make sure that the existing value obeys the restriction
                if (this.Width < this.minWidth)
                    this.Width = this.minWidth;
            }
        }

        /// <summary>
        /// Replaced by the constructor with 40, which matches the DefaultValue attribute; the -1
        /// here only holds until then.
        /// </summary>
        private int minWidth = -1;


        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}
