using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Tray;
using Inkjet.Editing.Filters.FacialRetouch;
using Inkjet.Editing.Filters.Sharpening;
using Inkjet.Editing.UI;
using Inkjet.Editing.Winform.Properties;

namespace Inkjet.Editing.Winform
{
    /// <summary>
    /// The Edit page: the preview of the tray's selected picture with its zoom and rotate bar, and
    /// one collapsible panel per ExpandedPanel holding the controls bound to EditData and to the
    /// operation commands. Only one panel is open at a time.
    /// </summary>
    public class EditView : UserControl
    {
        #region Fields

        private EditViewModel m_EditViewModel;
        private EditOperationViewModel m_OperationViewModel;
        private EditPreviewViewModel m_PreviewViewModel;
        private IMediaElementTray m_MediaElementTray;
        private EditData m_BoundEditData;
        /// <summary>
        /// This is true while UpdateAll pushes model values into the controls, so the controls'
        /// change handlers do not write those values back into EditData.
        /// </summary>
        private bool m_Updating;

        private readonly EnhancedPictureBox m_PictureBox = new EnhancedPictureBox();
        private readonly Panel m_ToolBar = new Panel();
        private readonly Button m_RotateLeftButton = new Button();
        private readonly Button m_RotateRightButton = new Button();
        private readonly Button m_ZoomOutButton = new Button();
        private readonly Button m_ZoomInButton = new Button();
        private readonly Label m_ZoomLabel = new Label();
        private readonly FlowLayoutPanel m_PanelHost = new FlowLayoutPanel();
        private readonly Dictionary<ExpandedPanel, Button> m_Headers = new Dictionary<ExpandedPanel, Button>();
        private readonly Dictionary<ExpandedPanel, Panel> m_Bodies = new Dictionary<ExpandedPanel, Panel>();
        private readonly Dictionary<ExpandedPanel, Features> m_PanelFeatures = new Dictionary<ExpandedPanel, Features>();
        private readonly Dictionary<string, CheckBox> m_CheckBoxes = new Dictionary<string, CheckBox>();
        private readonly Dictionary<string, TrackBar> m_TrackBars = new Dictionary<string, TrackBar>();
        /// <summary>
        /// EditData value = bar value × scale. All bars here use a scale of 1.
        /// </summary>
        private readonly Dictionary<string, double> m_TrackBarScales = new Dictionary<string, double>();
        private ComboBox m_SharpeningBox;
        private ComboBox m_RetouchLevelBox;
        private ComboBox m_CropSizeBox;
        private RadioButton m_FixedCropRadio;
        private RadioButton m_FreeCropRadio;
        private Button m_CropButton;
        private Button m_UndoCropButton;
        private Button m_ResetAdjustmentsButton;
        private Button m_ResetEffectsButton;
        private Label m_RetouchStatusLabel;
        private readonly Dictionary<ColorEffect, RadioButton> m_EffectRadios = new Dictionary<ColorEffect, RadioButton>();

        #endregion

        public EditView()
        {
            Dock = DockStyle.Fill;
            BackColor = Color.FromArgb(40, 40, 40);
            ForeColor = Color.White;

            InitializeToolBar();
            InitializePanels();

            m_PictureBox.Dock = DockStyle.Fill;
            m_PictureBox.BackColor = Color.Black;
            m_PictureBox.MouseClick += new MouseEventHandler(PictureBox_MouseClick);
            m_PictureBox.ZoomRatioChanged += new EventHandler(PictureBox_ZoomRatioChanged);

            // WinForms docks from the last added control backwards. The panel host takes the right
            // edge, the toolbar takes the top, and the picture box fills what is left, so it must
            // stay first in Controls.
            Controls.Add(m_PictureBox);
            Controls.Add(m_ToolBar);
            Controls.Add(m_PanelHost);
        }

        #region Public members (called by EditPresenter)

        /// <summary>
        /// Must run before Initial and AttachMediaElementTray, because UpdateAll and
        /// LoadSelectedImage return early while m_EditViewModel is null.
        /// </summary>
        public void SetModel(EditViewModel editViewModel, EditOperationViewModel operationViewModel, EditPreviewViewModel previewViewModel)
        {
            m_EditViewModel = editViewModel;
            m_OperationViewModel = operationViewModel;
            m_PreviewViewModel = previewViewModel;

            // All three models share one handler that switches on the property name, so a name
            // raised by any of them triggers that case.
            m_EditViewModel.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);
            m_OperationViewModel.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);
            m_PreviewViewModel.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);
            m_EditViewModel.ZoomInCommand.CanExecuteChanged += new EventHandler(Command_CanExecuteChanged);
            m_EditViewModel.ZoomOutCommand.CanExecuteChanged += new EventHandler(Command_CanExecuteChanged);
            m_EditViewModel.RotateLeftCommand.CanExecuteChanged += new EventHandler(Command_CanExecuteChanged);
            m_EditViewModel.RotateRightCommand.CanExecuteChanged += new EventHandler(Command_CanExecuteChanged);
            m_OperationViewModel.CropCommand.CanExecuteChanged += new EventHandler(Command_CanExecuteChanged);
            m_OperationViewModel.UndoCropCommand.CanExecuteChanged += new EventHandler(Command_CanExecuteChanged);
            m_OperationViewModel.ResetAdjustmentsCommand.CanExecuteChanged += new EventHandler(Command_CanExecuteChanged);
            m_OperationViewModel.ResetEffectsCommand.CanExecuteChanged += new EventHandler(Command_CanExecuteChanged);
        }

        /// <summary>
        /// Brings the controls in line with the view models before the page is first shown.
        /// </summary>
        public void Initial()
        {
            ResetCollapsiblePanel();
            UpdateAll();
        }

        /// <summary>
        /// Follows the tray's selection: the selected picture is the one being edited.
        /// </summary>
        public void AttachMediaElementTray()
        {
            // The tray is looked up only once. Later calls just reload the selected picture.
            if (m_MediaElementTray == null)
            {
                m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
                if (m_MediaElementTray != null)
                {
                    m_MediaElementTray.SelectedMediaElements.CollectionChanged += new NotifyCollectionChangedEventHandler(SelectedMediaElements_CollectionChanged);
                }
            }
            LoadSelectedImage();
        }

        public void DetachMediaElementTray()
        {
            if (m_MediaElementTray != null)
            {
                m_MediaElementTray.SelectedMediaElements.CollectionChanged -= new NotifyCollectionChangedEventHandler(SelectedMediaElements_CollectionChanged);
                m_MediaElementTray = null;
            }
            if (m_EditViewModel != null)
            {
                // Leaving the picture stores its text boxes back into it.
                m_EditViewModel.Image = null;
            }
        }

        /// <summary>
        /// Closes every panel (crop and text editing end with it).
        /// </summary>
        public void ResetCollapsiblePanel()
        {
            // ExpandedPanels is written only when there is EditData, the same condition the header
            // clicks use. The bodies are hidden either way.
            if (m_OperationViewModel != null && m_OperationViewModel.EditData != null)
            {
                m_OperationViewModel.ExpandedPanels = ExpandedPanel.None;
            }
            ShowExpandedPanel(ExpandedPanel.None);
        }

        #endregion

        #region Building the controls

        private Button NewButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.AutoSize = true;
            button.FlatStyle = FlatStyle.Flat;
            button.ForeColor = Color.White;
            button.Click += click;
            return button;
        }

        private void InitializeToolBar()
        {
            m_ToolBar.Dock = DockStyle.Top;
            m_ToolBar.Height = 36;

            // These four arrays are indexed together, so they must keep the same length and order.
            Button[] buttons = { m_RotateLeftButton, m_RotateRightButton, m_ZoomOutButton, m_ZoomInButton };
            System.Drawing.Image[] images = { Resources.RotateLeft, Resources.RotateRight, Resources.ZoomOut, Resources.ZoomIn };
            string[] names = { "Rotate left", "Rotate right", "Zoom out", "Zoom in" };
            // The handlers read m_EditViewModel at click time, so SetModel may run after the
            // toolbar is built.
            EventHandler[] clicks = {
                delegate { Execute(m_EditViewModel.RotateLeftCommand); },
                delegate { Execute(m_EditViewModel.RotateRightCommand); },
                delegate { Execute(m_EditViewModel.ZoomOutCommand); },
                delegate { Execute(m_EditViewModel.ZoomInCommand); } };
            int x = 4;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Text = names[i];
                buttons[i].Image = images[i];
                buttons[i].ImageAlign = ContentAlignment.MiddleLeft;
                buttons[i].TextImageRelation = TextImageRelation.ImageBeforeText;
                buttons[i].FlatStyle = FlatStyle.Flat;
                buttons[i].Size = new Size(110, 30);
                buttons[i].Location = new Point(x, 3);
                buttons[i].Click += clicks[i];
                // Each button is 110 wide with a 4 gap, so the label lands at 4 + 4 × 114 + 6 =
                // 466.
                x += 114;
                m_ToolBar.Controls.Add(buttons[i]);
            }
            m_ZoomLabel.AutoSize = true;
            m_ZoomLabel.Location = new Point(x + 6, 10);
            m_ToolBar.Controls.Add(m_ZoomLabel);
        }

        private void InitializePanels()
        {
            m_PanelHost.Dock = DockStyle.Right;
            m_PanelHost.Width = 300;
            m_PanelHost.FlowDirection = FlowDirection.TopDown;
            m_PanelHost.WrapContents = false;
            m_PanelHost.AutoScroll = true;

            // One-button edits
            Panel body = AddPanel(ExpandedPanel.One_ButtonEdits, "One-button edits", Features.OneButtonEditsPanel);
            // These strings are EditData property names, read and written by reflection. A rename
            // fails only at run time, because GetProperty then returns null.
            AddCheckBox(body, "VelnetoPerfectTouch", "Auto enhance");
            AddCheckBox(body, "RedEye", "Red-eye removal");
            AddCheckBox(body, "AutoFacialRetouch", "Facial retouch");
            AddCheckBox(body, "ColorRestoration", "Color restoration");

            // Custom facial retouch: pick a level, then click a face in the picture
            body = AddPanel(ExpandedPanel.CustomFacialRetouch, "Custom facial retouch", Features.CustomFacialRetouchPanel);
            // SelectedIndex is cast to FacialRetouchLevel, so the item order must match that
            // enum's numeric values.
            m_RetouchLevelBox = AddComboBox(body, "Level", new string[] { Resources.None, Resources.Low, Resources.Medium, Resources.High }, delegate
            {
                if (!m_Updating && m_OperationViewModel.EditData != null)
                {
                    m_OperationViewModel.EditData.SelectedRetouchLevel = (FacialRetouchLevel)m_RetouchLevelBox.SelectedIndex;
                }
            });
            m_RetouchStatusLabel = AddLabel(body, "Click a face in the picture.");

            // Sharpening
            body = AddPanel(ExpandedPanel.Sharpening, "Sharpening", Features.SharpeningPanel);
            // SelectedIndex is cast to SharpeningLevels, so the item order must match that enum's
            // numeric values.
            m_SharpeningBox = AddComboBox(body, "Level", new string[] { Resources.None, Resources.Medium, Resources.High, Resources.Maximum }, delegate
            {
                if (!m_Updating && m_OperationViewModel.EditData != null)
                {
                    m_OperationViewModel.EditData.SharpeningLevel = (SharpeningLevels)m_SharpeningBox.SelectedIndex;
                }
            });

            // Adjustments
            body = AddPanel(ExpandedPanel.Adjustments, "Adjustments", Features.AdjustmentsPanel);
            AddTrackBar(body, "Shadows", "Shadows", -100, 100, 1);
            AddTrackBar(body, "Midtones", "Midtones", -100, 100, 1);
            AddTrackBar(body, "Highlights", "Highlights", -100, 100, 1);
            AddTrackBar(body, "Brightness", "Brightness", -100, 100, 1);
            AddTrackBar(body, "Contrast", "Contrast", -100, 100, 1);
            AddTrackBar(body, "Saturation", "Saturation", -10, 10, 1);
            AddTrackBar(body, "Noise", "Noise reduction", 0, 100, 1);
            AddTrackBar(body, "WhiteBalance", "White balance", -100, 100, 1);
            // Exposure is committed as an int and every other bar as a double, to match the
            // EditData property types.
            AddTrackBar(body, "Exposure", "Exposure", -10, 10, 1);
            m_ResetAdjustmentsButton = NewButton("Reset adjustments", delegate { Execute(m_OperationViewModel.ResetAdjustmentsCommand); });
            body.Controls.Add(m_ResetAdjustmentsButton);

            // Crop
            body = AddPanel(ExpandedPanel.Crop, "Crop", Features.CropPanel);
            m_FixedCropRadio = new RadioButton();
            m_FixedCropRadio.Text = "Fixed size";
            m_FixedCropRadio.AutoSize = true;
            m_FixedCropRadio.CheckedChanged += delegate
            {
                // Only the radio becoming checked writes to the model, so one switch by the user
                // gives one write.
                if (!m_Updating && m_FixedCropRadio.Checked) m_OperationViewModel.FixSizeCrop = true;
            };
            body.Controls.Add(m_FixedCropRadio);
            m_CropSizeBox = AddComboBox(body, "Size", CropSizeNames(), delegate
            {
                // Enum.GetNames returns names in value order, so this index equals the enum value
                // only while CropSizeEnum runs 0, 1, 2 and so on without gaps.
                if (!m_Updating) m_OperationViewModel.SelectedCropSize = (CropSizeEnum)m_CropSizeBox.SelectedIndex;
            });
            m_FreeCropRadio = new RadioButton();
            m_FreeCropRadio.Text = "Free size";
            m_FreeCropRadio.AutoSize = true;
            m_FreeCropRadio.CheckedChanged += delegate
            {
                if (!m_Updating && m_FreeCropRadio.Checked) m_OperationViewModel.FreeSizeCrop = true;
            };
            body.Controls.Add(m_FreeCropRadio);
            m_CropButton = NewButton("Crop", delegate
            {
                // The frame the user drew is copied into the view model before the command runs,
                // so the crop uses the current frame.
                m_EditViewModel.ICropBounds = m_PictureBox.CropBounds;
                Execute(m_OperationViewModel.CropCommand);
            });
            body.Controls.Add(m_CropButton);
            m_UndoCropButton = NewButton("Undo crop", delegate { Execute(m_OperationViewModel.UndoCropCommand); });
            body.Controls.Add(m_UndoCropButton);

            // Effects
            body = AddPanel(ExpandedPanel.Effects, "Effects", Features.EffectsPanel);
            AddCheckBox(body, "Mirrored", "Mirror");
            AddCheckBox(body, "Flipped", "Flip");
            string[] effectNames = { Resources.None, Resources.BlackAndWhite, Resources.Sepia };
            // GetValues returns values in value order. effectNames is indexed by the numeric
            // value, so ColorEffect must be 0, 1, 2 in the order None, BlackAndWhite, Sepia.
            foreach (ColorEffect effect in Enum.GetValues(typeof(ColorEffect)))
            {
                RadioButton radio = new RadioButton();
                radio.Text = effectNames[(int)effect];
                radio.AutoSize = true;
                // Each handler captures its own copy of the loop value.
                ColorEffect value = effect;
                radio.CheckedChanged += delegate
                {
                    if (!m_Updating && radio.Checked && m_OperationViewModel.EditData != null)
                    {
                        m_OperationViewModel.EditData.ColorEffect = value;
                    }
                };
                m_EffectRadios[effect] = radio;
                body.Controls.Add(radio);
            }
            m_ResetEffectsButton = NewButton("Reset effects", delegate { Execute(m_OperationViewModel.ResetEffectsCommand); });
            body.Controls.Add(m_ResetEffectsButton);

            // Add text: the text boxes are drawn and typed on the picture
            body = AddPanel(ExpandedPanel.AddText, "Add text", Features.AddTextPanel);
            AddLabel(body, "Click the picture to add a text box.");
            body.Controls.Add(NewButton("Font...", delegate
            {
                using (ChooseFontForm dialog = new ChooseFontForm())
                {
                    if (m_PictureBox.CurrentTextFont != null) dialog.SelectedFont = m_PictureBox.CurrentTextFont;
                    dialog.SelectedAlignment = m_PictureBox.CurrentTextAligment;
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    m_PictureBox.CurrentTextFont = dialog.SelectedFont;
                    m_PictureBox.CurrentTextAligment = dialog.SelectedAlignment;
                }
            }));
            body.Controls.Add(NewButton("Color...", delegate
            {
                using (ChooseColorForm dialog = new ChooseColorForm())
                {
                    dialog.SelectedColor = m_PictureBox.CurrentTextColor;
                    if (dialog.ShowDialog(this) == DialogResult.OK) m_PictureBox.CurrentTextColor = dialog.SelectedColor;
                }
            }));
        }

        private static string[] CropSizeNames()
        {
            List<string> names = new List<string>();
            foreach (string name in Enum.GetNames(typeof(CropSizeEnum)))
            {
                // For example, "kCS_3pt5x5" becomes "3.5x5" and "kCS_Letter" becomes "Letter".
                names.Add(name.Replace("kCS_", "").Replace("pt", "."));
            }
            return names.ToArray();
        }

        private Panel AddPanel(ExpandedPanel panel, string title, Features feature)
        {
            Button header = NewButton(title, delegate
            {
                // Clicking the open panel's header closes it. Bodies become visible later, through
                // the view model's change event and UpdateAll.
                if (m_OperationViewModel == null || m_OperationViewModel.EditData == null) return;
                m_OperationViewModel.ExpandedPanels = m_OperationViewModel.ExpandedPanels == panel ? ExpandedPanel.None : panel;
            });
            header.AutoSize = false;
            header.Size = new Size(270, 28);
            header.TextAlign = ContentAlignment.MiddleLeft;

            FlowLayoutPanel body = new FlowLayoutPanel();
            body.FlowDirection = FlowDirection.TopDown;
            body.WrapContents = false;
            body.AutoSize = true;
            body.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            body.MinimumSize = new Size(270, 0);
            // Bodies start hidden. ShowExpandedPanel and the feature check in UpdateAll decide
            // when they show.
            body.Visible = false;

            m_Headers[panel] = header;
            m_Bodies[panel] = body;
            m_PanelFeatures[panel] = feature;
            m_PanelHost.Controls.Add(header);
            m_PanelHost.Controls.Add(body);
            return body;
        }

        private Label AddLabel(Control body, string text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            body.Controls.Add(label);
            return label;
        }

        private void AddCheckBox(Control body, string property, string text)
        {
            CheckBox box = new CheckBox();
            box.Text = text;
            box.AutoSize = true;
            box.CheckedChanged += delegate
            {
                if (!m_Updating && m_OperationViewModel.EditData != null)
                {
                    SetEditDataValue(property, box.Checked);
                }
            };
            // UpdateAll casts these properties to bool, so each named property must be a bool.
            m_CheckBoxes[property] = box;
            body.Controls.Add(box);
        }

        private ComboBox AddComboBox(Control body, string text, string[] items, EventHandler changed)
        {
            AddLabel(body, text);
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Items.AddRange(items);
            box.Width = 200;
            box.SelectedIndexChanged += changed;
            body.Controls.Add(box);
            return box;
        }

        private void AddTrackBar(Control body, string property, string text, int min, int max, double scale)
        {
            AddLabel(body, text);
            TrackBar bar = new TrackBar();
            bar.Minimum = min;
            bar.Maximum = max;
            bar.TickStyle = TickStyle.None;
            bar.Width = 260;
            // The edit runs when the user lets go of the thumb, not on every step of a drag.
            bar.MouseUp += delegate { TrackBarCommitted(property, bar); };
            // Every key release commits, including keys that did not move the bar.
            bar.KeyUp += delegate { TrackBarCommitted(property, bar); };
            m_TrackBars[property] = bar;
            m_TrackBarScales[property] = scale;
            body.Controls.Add(bar);
        }

        private void TrackBarCommitted(string property, TrackBar bar)
        {
            if (m_Updating || m_OperationViewModel.EditData == null) return;
            // A bar at 25 with scale 1 gives 25.0. The int cast for Exposure truncates toward
            // zero.
            double value = bar.Value * m_TrackBarScales[property];
            if (property == "Exposure")
            {
                SetEditDataValue(property, (int)value);
            }
            else
            {
                SetEditDataValue(property, value);
            }
        }

        private void SetEditDataValue(string property, object value)
        {
            // PropertyInfo.SetValue does not convert types, so the boxed value must already have
            // the property's type. A double written into an int property throws.
            typeof(EditData).GetProperty(property).SetValue(m_OperationViewModel.EditData, value, null);
        }

        #endregion

        #region Following the view models

        private void LoadSelectedImage()
        {
            if (m_EditViewModel == null || m_MediaElementTray == null) return;
            // Only Image elements are loaded. Any other selection keeps the current picture on
            // screen.
            Inkjet.Core.Media.Image image = m_MediaElementTray.SelectedMediaElement as Inkjet.Core.Media.Image;
            // Reselecting the picture already shown keeps its open panel.
            if (image != null && image != m_EditViewModel.Image)
            {
                // Panels close first so crop and text editing end on the old picture.
                ResetCollapsiblePanel();
                // Leaving the picture (Image set to null) stores its text boxes back into it and
                // empties the shared text store before the next picture loads its own.
                m_EditViewModel.Image = null;
                m_EditViewModel.Image = image;
            }
            UpdateAll();
        }

        private void SelectedMediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Tray events may arrive off the UI thread, so the reload is marshalled.
            RunOnUiThread(LoadSelectedImage);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RunOnUiThread(delegate
            {
                switch (e.PropertyName)
                {
                    case "Bitmap":
                        m_PictureBox.Image = m_PreviewViewModel.Bitmap;
                        break;
                    case "ZoomRatio":
                        m_PictureBox.ZoomRatio = (float)m_PreviewViewModel.ZoomRatio;
                        break;
                    case "CropVisible":
                        m_PictureBox.EnableCrop = m_PreviewViewModel.CropVisible;
                        // Showing the crop frame reapplies the aspect of the current crop size.
                        ApplyCropSize();
                        break;
                    case "TextBoxVisible":
                        if (m_PreviewViewModel.TextBoxVisible)
                        {
                            // Text boxes are loaded from the store when shown and written back to
                            // it when hidden.
                            m_PictureBox.SetTextBoxList(ToMediaElements(m_PreviewViewModel.TextStore));
                        }
                        else
                        {
                            StoreTextBoxes();
                        }
                        m_PictureBox.EnableText = m_PreviewViewModel.TextBoxVisible;
                        m_PictureBox.ShowTextPanel = m_PreviewViewModel.TextBoxVisible;
                        break;
                    case "SelectedCropSize":
                    case "FixSizeCrop":
                    case "FreeSizeCrop":
                        ApplyCropSize();
                        break;
                    case "SelectFaceFailed":
                        m_RetouchStatusLabel.Text = m_OperationViewModel.SelectFaceFailed ? "No face found there." : "Click a face in the picture.";
                        break;
                    case "EditData":
                        BindEditData();
                        break;
                }
                // Every property change ends in a full UpdateAll, including names not listed
                // above.
                UpdateAll();
            });
        }

        private void EditData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RunOnUiThread(UpdateAll);
        }

        private void Command_CanExecuteChanged(object sender, EventArgs e)
        {
            RunOnUiThread(UpdateCommands);
        }

        private void PictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicks retouch only while the custom facial retouch panel is open. The point is
            // converted to image coordinates first.
            if (m_OperationViewModel == null || m_OperationViewModel.ExpandedPanels != ExpandedPanel.CustomFacialRetouch) return;
            PointF point = m_PictureBox.GetImagePoint(e.Location);
            m_OperationViewModel.CustomRetouchCommand.Execute(point);
        }

        private void PictureBox_ZoomRatioChanged(object sender, EventArgs e)
        {
            if (m_PreviewViewModel != null) m_PreviewViewModel.ZoomRatio = m_PictureBox.ZoomRatio;
        }

        private void BindEditData()
        {
            // Unhooking the old EditData stops a replaced instance from still refreshing the view.
            if (m_BoundEditData != null) m_BoundEditData.PropertyChanged -= new PropertyChangedEventHandler(EditData_PropertyChanged);
            m_BoundEditData = m_OperationViewModel.EditData;
            if (m_BoundEditData != null) m_BoundEditData.PropertyChanged += new PropertyChangedEventHandler(EditData_PropertyChanged);
        }

        private void ApplyCropSize()
        {
            if (m_OperationViewModel == null || !m_PictureBox.EnableCrop) return;
            m_PictureBox.LockAspectRatio = m_OperationViewModel.FixSizeCrop;
            if (m_OperationViewModel.FixSizeCrop)
            {
                SizeF size = CropAspect(m_OperationViewModel.SelectedCropSize);
                // The longer side of the frame follows the longer side of the picture.
                Size picture = m_PreviewViewModel.Bitmap != null ? m_PreviewViewModel.Bitmap.Size : Size.Empty;
                // For example, A4 (21 × 29.7) on a 3000 × 2000 picture becomes 29.7 × 21. Square
                // pictures, and a missing bitmap, keep the portrait frame.
                if (picture.Width > picture.Height)
                {
                    size = new SizeF(size.Height, size.Width);
                }
                m_PictureBox.SetAspectRatio(size.Width, size.Height);
            }
            m_PictureBox.RefreshBounds();
        }

        private static SizeF CropAspect(CropSizeEnum cropSize)
        {
            switch (cropSize)
            {
                case CropSizeEnum.kCS_2x3: return new SizeF(2, 3);
                case CropSizeEnum.kCS_3pt5x5: return new SizeF(3.5f, 5);
                case CropSizeEnum.kCS_4x8: return new SizeF(4, 8);
                case CropSizeEnum.kCS_4x7: return new SizeF(4, 7);
                case CropSizeEnum.kCS_4x12: return new SizeF(4, 12);
                case CropSizeEnum.kCS_5x7: return new SizeF(5, 7);
                case CropSizeEnum.kCS_7x10: return new SizeF(7, 10);
                case CropSizeEnum.kCS_Letter: return new SizeF(8.5f, 11);
                case CropSizeEnum.kCS_8x10: return new SizeF(8, 10);
                case CropSizeEnum.kCS_A4: return new SizeF(21, 29.7f);
                case CropSizeEnum.kCS_A5: return new SizeF(14.8f, 21);
                case CropSizeEnum.kCS_A6: return new SizeF(10.5f, 14.8f);
                case CropSizeEnum.kCS_B5: return new SizeF(17.6f, 25);
                case CropSizeEnum.kCS_Executive: return new SizeF(7.25f, 10.5f);
                case CropSizeEnum.kCS_Legal: return new SizeF(8.5f, 14);
                // Any size not listed gets a 4 × 6 frame.
                default: return new SizeF(4, 6);
            }
        }

        private static List<MediaElement> ToMediaElements(List<TextBoxInfo> textStore)
        {
            List<MediaElement> list = new List<MediaElement>();
            if (textStore != null)
            {
                foreach (TextBoxInfo info in textStore) list.Add(info);
            }
            return list;
        }

        private void StoreTextBoxes()
        {
            if (m_PreviewViewModel.TextStore == null) return;
            // The store is rebuilt from the picture box, and elements that are not TextBoxInfo are
            // dropped.
            m_PreviewViewModel.TextStore.Clear();
            foreach (MediaElement element in m_PictureBox.GetTextBoxList())
            {
                TextBoxInfo info = element as TextBoxInfo;
                if (info != null) m_PreviewViewModel.TextStore.Add(info);
            }
        }

        private void ShowExpandedPanel(ExpandedPanel expanded)
        {
            foreach (KeyValuePair<ExpandedPanel, Panel> pair in m_Bodies)
            {
                // With None, every body is hidden.
                pair.Value.Visible = pair.Key == expanded;
            }
        }

        private void UpdateAll()
        {
            if (m_EditViewModel == null) return;
            m_Updating = true;
            try
            {
                Enabled = m_EditViewModel.IsEnabled;
                m_ZoomLabel.Text = m_EditViewModel.PreviewZoomRatio + " %";
                ShowExpandedPanel(m_OperationViewModel.ExpandedPanels);

                foreach (KeyValuePair<ExpandedPanel, Button> pair in m_Headers)
                {
                    Features feature = m_PanelFeatures[pair.Key];
                    // A panel shows only when all of its feature bits are enabled. Hiding the
                    // header also hides its body, overriding ShowExpandedPanel.
                    bool visible = (m_OperationViewModel.EnabledFeature & feature) == feature;
                    pair.Value.Visible = visible;
                    if (!visible) m_Bodies[pair.Key].Visible = false;
                }

                EditData data = m_OperationViewModel.EditData;
                if (data != null)
                {
                    // Rebinds even when EditData was replaced without an "EditData" change event.
                    if (data != m_BoundEditData) BindEditData();
                    foreach (KeyValuePair<string, CheckBox> pair in m_CheckBoxes)
                    {
                        pair.Value.Checked = (bool)typeof(EditData).GetProperty(pair.Key).GetValue(data, null);
                    }
                    foreach (KeyValuePair<string, TrackBar> pair in m_TrackBars)
                    {
                        double value = Convert.ToDouble(typeof(EditData).GetProperty(pair.Key).GetValue(data, null)) / m_TrackBarScales[pair.Key];
                        // TrackBar.Value throws outside its range, hence the clamp: 150 on
                        // -100..100 becomes 100. Math.Round rounds halves to even, so 2.5 gives 2.
                        pair.Value.Value = Math.Max(pair.Value.Minimum, Math.Min(pair.Value.Maximum, (int)Math.Round(value)));
                    }
                    m_SharpeningBox.SelectedIndex = (int)data.SharpeningLevel;
                    m_RetouchLevelBox.SelectedIndex = (int)data.SelectedRetouchLevel;
                    m_EffectRadios[data.ColorEffect].Checked = true;
                }
                m_CropSizeBox.SelectedIndex = (int)m_OperationViewModel.SelectedCropSize;
                m_FixedCropRadio.Checked = m_OperationViewModel.FixSizeCrop;
                m_FreeCropRadio.Checked = m_OperationViewModel.FreeSizeCrop;
                m_CropSizeBox.Enabled = m_OperationViewModel.FixSizeCrop;
                // The panels are locked while an edit runs on its worker thread.
                m_PanelHost.Enabled = !m_OperationViewModel.SuspendOperation;
                UpdateCommands();
            }
            finally
            {
                // The flag is cleared even if a setter throws, so user input still reaches the
                // model afterwards.
                m_Updating = false;
            }
        }

        private void UpdateCommands()
        {
            if (m_EditViewModel == null) return;
            m_RotateLeftButton.Enabled = m_EditViewModel.RotateLeftCommand.CanExecute(null);
            m_RotateRightButton.Enabled = m_EditViewModel.RotateRightCommand.CanExecute(null);
            m_ZoomInButton.Enabled = m_EditViewModel.ZoomInCommand.CanExecute(null);
            m_ZoomOutButton.Enabled = m_EditViewModel.ZoomOutCommand.CanExecute(null);
            m_CropButton.Enabled = m_OperationViewModel.CropCommand.CanExecute(null);
            m_UndoCropButton.Enabled = m_OperationViewModel.UndoCropCommand.CanExecute(null);
            m_ResetAdjustmentsButton.Enabled = m_OperationViewModel.ResetAdjustmentsCommand.CanExecute(null);
            m_ResetEffectsButton.Enabled = m_OperationViewModel.ResetEffectsCommand.CanExecute(null);
        }

        private static void Execute(DelegateCommand<object> command)
        {
            // CanExecute is checked again because a button's Enabled state may lag behind the
            // command.
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private void RunOnUiThread(MethodInvoker action)
        {
            // BeginInvoke on a disposed control throws, so late events are dropped. Off the UI
            // thread the action runs later, not before this call returns.
            if (IsDisposed) return;
            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching also sets Image to null, which stores the picture's text boxes back
                // into it.
                DetachMediaElementTray();
                if (m_BoundEditData != null) m_BoundEditData.PropertyChanged -= new PropertyChangedEventHandler(EditData_PropertyChanged);
                if (m_EditViewModel != null) m_EditViewModel.PropertyChanged -= new PropertyChangedEventHandler(ViewModel_PropertyChanged);
                if (m_OperationViewModel != null) m_OperationViewModel.PropertyChanged -= new PropertyChangedEventHandler(ViewModel_PropertyChanged);
                if (m_PreviewViewModel != null) m_PreviewViewModel.PropertyChanged -= new PropertyChangedEventHandler(ViewModel_PropertyChanged);
            }
            base.Dispose(disposing);
        }
    }
}
