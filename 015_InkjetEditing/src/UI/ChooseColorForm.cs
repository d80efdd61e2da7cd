/*
 * Dialog that offers a fixed palette of colour swatches and reports the choice through
 * SelectedColor. The constructor builds the designer controls, adds one ColorSelectRadioButton per
 * palette entry to the flow panel while keeping a colour-to-button map, then sets an initial
 * colour. Setting SelectedColor looks the colour up in that map to check its swatch. A user
 * checking a swatch goes through ColorOptions_CheckedChanged, which updates the stored colour
 * directly. The OK and Cancel buttons close the dialog with their DialogResult.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.RadioButton;
using CommonControls.Button;
using CommonControls.Forms;
using CommonControls.Utility;
using CommonControls;

namespace Inkjet.Editing.UI
{
    /// <summary>
    /// Form used to display color options.
    /// </summary>
    [System.ComponentModel.DesignerCategory("Form")]
    public class ChooseColorForm : BlackFadeForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Its DialogResult is OK and it is the form's AcceptButton, so Enter also confirms.
        /// </summary>
        private CustomButton m_OKButton;
        private CustomButton m_CancelButton;
        private Label m_FontLabel;
        /// <summary>
        /// Swatches are added here in registration order, so the panel shows them in the order of
        /// the RegisterColor calls.
        /// </summary>
        private FlowLayoutPanel m_ColorSelectionPanel;

        /// <summary>
        /// Backing value, written both by the property setter and by the swatch handler.
        /// </summary>
        private Color m_SelectedColor;

        /// <summary>
        /// Maps each palette colour to its swatch. Lookups use Color equality, which also compares
        /// names, so a named colour such as Color.Red does not find the unnamed FromArgb(255, 0, 0)
        /// swatch.
        /// </summary>
        private readonly IDictionary<Color, ColorSelectRadioButton> m_RegisteredColors = new Dictionary<Color, ColorSelectRadioButton>();

        /// <summary>
        /// Public constrcutor.
        /// </summary>
        public ChooseColorForm()
        {
            // Must run first: InitializeColorDictionary adds swatches to m_ColorSelectionPanel,
            // which InitializeComponent creates.
            InitializeComponent();
            InitializeColorDictionary();
          
            Icon = CommonControls.Properties.Resources.AiO;

            // Set after the palette exists so the lookup can run. Opaque black differs from the
            // field's default value, so the setter does not return early, and with no black entry
            // in the palette (the darkest is 4, 4, 4) no swatch starts checked.
            SelectedColor = Color.FromArgb(0, 0, 0);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseColorForm));
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_FontLabel = new System.Windows.Forms.Label();
            this.m_ColorSelectionPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // m_OKButton
            // 
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.ButtonStyle = (CommonControls.Button.ButtonStyle)1;
            this.m_OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = true;
            // 
            // m_CancelButton
            // 
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.ButtonStyle = (CommonControls.Button.ButtonStyle)1;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            // 
            // m_FontLabel
            // 
            resources.ApplyResources(this.m_FontLabel, "m_FontLabel");
            this.m_FontLabel.Name = "m_FontLabel";
            // 
            // m_ColorSelectionPanel
            // 
            this.m_ColorSelectionPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_ColorSelectionPanel, "m_ColorSelectionPanel");
            this.m_ColorSelectionPanel.Name = "m_ColorSelectionPanel";
            // 
            // ChooseColorForm
            // 
            this.AcceptButton = this.m_OKButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.CancelButton = this.m_CancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_FontLabel);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_ColorSelectionPanel);
            this.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseColorForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Last swatch checked through the setter; it starts as a new button outside the panel, so
        /// the else branch below always has a target. Only the setter replaces it.
        /// </summary>
        ColorSelectRadioButton m_RadioButton = new ColorSelectRadioButton();
        /// <summary>
        /// The selected color.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return m_SelectedColor;
            }
            set
            {
                // Setting the current colour again returns here and does not re-check that
                // colour's swatch.
                if (m_SelectedColor == value)
                {
                    return;
                }

                m_SelectedColor = value;
                ColorSelectRadioButton colorButton;
                // TryGetValue leaves colorButton null when the colour is not in the palette.
                m_RegisteredColors.TryGetValue(value, out colorButton);
                if (colorButton != null)
                {
                    // If checking raises CheckedChanged, the handler writes the same colour back
                    // into m_SelectedColor.
                    colorButton.Checked = true;
                    m_RadioButton = colorButton;
                }
                else
                {
                    // An off-palette colour unchecks the tracked swatch, so the stored colour has
                    // no visible swatch.
                    this.m_RadioButton.Checked = false;
                }
            }
        }

        #region Initialize

        /// <summary>
        /// Initialize the color dictionary.
        /// </summary>
        private void InitializeColorDictionary()
        {         
            // 48 entries; each call adds a swatch, so this order is the on-screen order.
            RegisterColor(Color.FromArgb(0,0,102));
            RegisterColor(Color.FromArgb(0, 0, 153));
            RegisterColor(Color.FromArgb(0, 0, 255));
            RegisterColor(Color.FromArgb(0, 51, 153));
            RegisterColor(Color.FromArgb(0, 153, 204));
            RegisterColor(Color.FromArgb(153, 153, 255));
            RegisterColor(Color.FromArgb(255, 124, 128));
            RegisterColor(Color.FromArgb(255, 153, 204));
            RegisterColor(Color.FromArgb(255, 153, 255));
            RegisterColor(Color.FromArgb(153, 51, 51));
            RegisterColor(Color.FromArgb(153, 51, 0));
            RegisterColor(Color.FromArgb(255, 102, 0));
            RegisterColor(Color.FromArgb(0, 51, 51));
            RegisterColor(Color.FromArgb(51, 153, 153));
            RegisterColor(Color.FromArgb(0, 128, 128));
            RegisterColor(Color.FromArgb(0, 204, 255));
            RegisterColor(Color.FromArgb(0, 153, 255));
            RegisterColor(Color.FromArgb(153, 153, 204));
            RegisterColor(Color.FromArgb(255, 0, 255));
            RegisterColor(Color.FromArgb(255, 0, 153));
            RegisterColor(Color.FromArgb(153, 0, 51));
            RegisterColor(Color.FromArgb(51, 0, 0));
            RegisterColor(Color.FromArgb(204, 51, 0));
            RegisterColor(Color.FromArgb(255, 153, 51));
            RegisterColor(Color.FromArgb(0, 51, 0));
            RegisterColor(Color.FromArgb(0, 128, 0));
            RegisterColor(Color.FromArgb(0, 153, 51));
            RegisterColor(Color.FromArgb(0, 255, 153));
            RegisterColor(Color.FromArgb(0, 255, 255));
            RegisterColor(Color.FromArgb(102, 0, 255));
            RegisterColor(Color.FromArgb(51, 0, 153));
            RegisterColor(Color.FromArgb(128, 0, 128));
            RegisterColor(Color.FromArgb(51, 0, 51));
            RegisterColor(Color.FromArgb(128, 0, 0));
            RegisterColor(Color.FromArgb(255, 0, 0));
            RegisterColor(Color.FromArgb(255, 153, 102));
            RegisterColor(Color.FromArgb(153, 255, 153));
            RegisterColor(Color.FromArgb(0, 255, 102));
            RegisterColor(Color.FromArgb(0, 255, 0));
            RegisterColor(Color.FromArgb(153, 255, 0));
            RegisterColor(Color.FromArgb(255, 255, 0));
            RegisterColor(Color.FromArgb(255, 255, 153));
            RegisterColor(Color.FromArgb(128, 128, 0));
            RegisterColor(Color.FromArgb(153, 153, 51));           
            RegisterColor(Color.FromArgb(192, 192, 192));
            RegisterColor(Color.FromArgb(134, 134, 134));
            RegisterColor(Color.FromArgb(4, 4, 4));
            RegisterColor(Color.FromArgb(255, 255, 255));
        }

        /// <summary>
        /// Register a color.
        /// </summary>
        /// <param name="color">Color.</param>
        private void RegisterColor(Color color)
        {
                ColorSelectRadioButton colorButton = new ColorSelectRadioButton();
                colorButton.Color = color;
                // A right margin of 6 and a bottom margin of 9 space the swatches as the flow
                // panel wraps them.
                colorButton.Margin = new System.Windows.Forms.Padding(0, 0, 6, 9);
                colorButton.CheckedChanged += new System.EventHandler(this.ColorOptions_CheckedChanged);

                this.m_ColorSelectionPanel.Controls.Add(colorButton);

            // The indexer overwrites, so registering a colour twice would add a second swatch
            // while the map points only at the newer one.
            m_RegisteredColors[color] = colorButton;
        }


        #endregion
        #region RadioButton Event

        /// <summary>
        /// Selected color has changed.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Argument.</param>
        private void ColorOptions_CheckedChanged(object sender, System.EventArgs e)
        {
            ColorSelectRadioButton colorButton = sender as ColorSelectRadioButton;
            // Calls for a swatch that became unchecked are ignored, so only a newly checked swatch
            // sets the colour.
            if (colorButton == null || !colorButton.Checked)
            {
                return;
            }

            // Writes the field, not the property, so the setter's lookup and m_RadioButton are
            // bypassed.
            m_SelectedColor = colorButton.Color;
        }

        #endregion
    }
}
