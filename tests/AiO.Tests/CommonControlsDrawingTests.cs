// 013's drawn controls (DrawerFactory, scroll bars, text box, thumbnail views).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CommonControls;
using CommonControls.ThumbnailViewer;
using Xunit;

namespace AiO.Tests
{
    public class CommonControlsDrawingTests
    {
        private sealed class ColourItem : ThumbnailItem
        {
            public ColourItem(string name) : base(name, name) { ThumbnailLoaded = true; }
            private ColourItem(ColourItem item) : base(item) { }
            private static Image Make(Size size) { return new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height)); }
            public override Image GetThumbnail(Size thumbnailSize) { return Make(thumbnailSize); }
            public override Image GetImage(Size bitmapSize) { return Make(bitmapSize); }
            public override Image LoadThumbnail(Size thumbnailSize) { return Make(thumbnailSize); }
            public override object Clone() { return new ColourItem(this); }
            public override ThumbnailItem CloneItem() { return new ColourItem(this); }
        }

        private static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(target, args);
        }

        [Fact]
        public void DrawerFactoryFallsBackToStyleZero()
        {
            DrawerFactory factory = new DrawerFactory();

            Assert.IsType<CommonControls.RadioButton.RedFadeRadioButtonDrawer>(
                factory.GetDrawer(typeof(CommonControls.RadioButton.CustomRadioButton), 1));
            Assert.IsType<CommonControls.RadioButton.BlackFadeRadioButtonDrawer>(
                factory.GetDrawer(typeof(CommonControls.RadioButton.CustomRadioButton), 7));
            // The list view has styles 1 and 3 only, so there is nothing to fall back to.
            Assert.Null(factory.GetDrawer(typeof(CommonControls.ListView.CustomListView), 2));
        }

        [Fact]
        public void SplitButtonKeepsAPaintableRegion()
        {
            // Its outline is an open figure: libgdiplus made an empty region of it, so after the first
            // paint the button (Browse's Sort and Zoom) was clipped away entirely.
            CommonControls.Button.SplitButton button = new CommonControls.Button.SplitButton { Size = new Size(90, 28), Text = "Zoom" };
            using (Bitmap bitmap = new Bitmap(90, 28))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                PresentationManager.Instance.Draw(button, (int)button.ButtonStyle, new PresentationArgs(graphics, button.ClientRectangle));
                Assert.False(button.Region.IsEmpty(graphics));
            }
        }

        [Fact]
        public void ScrollBoxDragMovesByPixelsPerValue()
        {
            CommonControls.Scroll.VScrollBar bar = new CommonControls.Scroll.VScrollBar { Height = 200, Maximum = 100, LargeChange = 10 };
            using (Bitmap bitmap = new Bitmap(bar.Width, bar.Height))
            {
                // Painting lets the drawer store the box rectangle and 2 pixels per value.
                bar.DrawToBitmap(bitmap, new Rectangle(0, 0, bar.Width, bar.Height));
            }

            Call(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 3, 5, 0));
            Call(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 3, 45, 0));
            Assert.Equal(20, bar.Value);

            // Far past the end the value stops at Maximum - LargeChange.
            Call(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 3, 900, 0));
            Assert.Equal(90, bar.Value);
        }

        [Fact]
        public void TextBoxRefusesCharactersOutsideItsSet()
        {
            CommonControls.TextBox.CustomTextBox textBox = new CommonControls.TextBox.CustomTextBox
            {
                CharactersToUse = CommonControls.TextBox.CharacterSet.AllowableCharacters,
                AllowedCharacters = new List<char>("0123456789")
            };
            int refused = 0;
            textBox.RestrictInput += (s, e) => refused++;
            object inner = typeof(CommonControls.TextBox.CustomTextBox)
                .GetField("m_TextBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(textBox);

            KeyPressEventArgs letter = new KeyPressEventArgs('a');
            Call(inner, "OnKeyPress", letter);
            KeyPressEventArgs digit = new KeyPressEventArgs('7');
            Call(inner, "OnKeyPress", digit);

            Assert.True(letter.Handled);
            Assert.False(digit.Handled);
            Assert.Equal(1, refused);
        }

        [Fact]
        public void ListBoxPageDownInAShortListSelectsTheLastItem()
        {
            CommonControls.ListBox.CustomListBox list = new CommonControls.ListBox.CustomListBox { Size = new Size(150, 200) };
            ListViewItem[] items = { new ListViewItem("a"), new ListViewItem("b"), new ListViewItem("c") };
            foreach (ListViewItem item in items) list.Items.Add(item);
            using (Bitmap bitmap = new Bitmap(list.Width, list.Height))
            {
                // Painting stores the item rectangles that the page keys read.
                list.DrawToBitmap(bitmap, new Rectangle(0, 0, list.Width, list.Height));
            }
            list.SelectedItems.Add(items[0]);

            Call(list, "ProcessDialogKey", Keys.PageDown);

            Assert.Equal(new[] { items[2] }, list.SelectedItems);
        }

        [Fact]
        public void ComboBoxArrowKeysOnAnEmptyListSelectNothing()
        {
            CommonControls.ComboBox.CustomComboBox combo = new CommonControls.ComboBox.CustomComboBox();

            Call(combo, "ProcessDialogKey", Keys.Down);
            Call(combo, "ProcessDialogKey", Keys.Up);

            Assert.Equal(-1, combo.SelectedIndex);
            Assert.Null(combo.SelectedItem);
        }

        [Fact]
        public void HomeCenterSelectorClickTogglesButKeepsTheLastWhenRequired()
        {
            ThumbnailView view = new ThumbnailView();
            ColourItem item = new ColourItem("a");
            view.Items.Add(item);
            HomeCenterStyleThumbnailSelector selector = new HomeCenterStyleThumbnailSelector();

            selector.OnMouseDownHit(view, MouseButtons.Left, item);
            selector.OnMouseUpHit(view, MouseButtons.Left, item);
            Assert.True(item.Selected);
            Assert.Single(view.SelectedItems);

            view.AtLeastOneSelectedItem = true;
            selector.OnMouseDownHit(view, MouseButtons.Left, item);
            selector.OnMouseUpHit(view, MouseButtons.Left, item);
            Assert.True(item.Selected);

            view.AtLeastOneSelectedItem = false;
            selector.OnMouseDownHit(view, MouseButtons.Left, item);
            selector.OnMouseUpHit(view, MouseButtons.Left, item);
            Assert.False(item.Selected);
            Assert.Empty(view.SelectedItems);
        }

        [Fact]
        public void RegionSelectionOverTheLimitSelectsNothing()
        {
            ThumbnailView view = new ThumbnailView { MaxSelectedNumber = 2 };
            List<ThumbnailItem> items = new List<ThumbnailItem> { new ColourItem("a"), new ColourItem("b"), new ColourItem("c") };
            view.Items.AddRange(items);
            int refused = 0;
            view.OverMaxSelectedNumber += (s, e) => refused++;

            new HomeCenterStyleThumbnailSelector().OnRegionSelection(view, items);

            Assert.Empty(view.SelectedItems);
            Assert.Equal(1, refused);
        }
        [Fact]
        public void SingleSelectionViewKeepsOnlyTheLastSelectedItem()
        {
            ThumbnailView view = new ThumbnailView { EnableMultiSelection = false };
            List<ThumbnailItem> items = new List<ThumbnailItem> { new ColourItem("a"), new ColourItem("b") };
            view.Items.AddRange(items);

            items[0].Selected = true;
            items[1].Selected = true;

            Assert.False(items[0].Selected);
            Assert.Equal(new[] { items[1] }, view.SelectedItems);
        }

        [Fact]
        public void VerticallyEquidistantViewStacksEveryItemInItsOwnRow()
        {
            // Like the video list: wide enough for two columns, yet one item per row.
            ThumbnailView view = new ThumbnailView { IsVerticalEquiDistant = true, Size = new Size(400, 300) };
            view.Items.AddRange(new List<ThumbnailItem> { new ColourItem("a"), new ColourItem("b"), new ColourItem("c") });
            using (Bitmap bitmap = new Bitmap(400, 300))
            {
                view.DrawToBitmap(bitmap, new Rectangle(0, 0, 400, 300));
            }

            Assert.Equal(3, view.PresentationInfo.ThumbnailItemMatrix.Length);
        }

        [Fact]
        public void ZoomPopupClosesOnAClickIntoAnotherWindow()
        {
            // No window manager, no deactivation: a click elsewhere in the program closes it.
            UiThread.Run(() =>
            {
                using (Form owner = new Form())
                {
                    System.Windows.Forms.Button zoom = new System.Windows.Forms.Button();
                    owner.Controls.Add(zoom);
                    owner.Show();
                    CommonControls.Menu.Zoom.CustomZoomMenu menu = new CommonControls.Menu.Zoom.CustomZoomMenu();
                    CommonControls.Menu.Zoom.Popup popup = new CommonControls.Menu.Zoom.Popup(menu, zoom);
                    popup.Show();
                    Message inside = Message.Create(menu.Handle, 0x0201, IntPtr.Zero, IntPtr.Zero);
                    ((IMessageFilter)popup).PreFilterMessage(ref inside);
                    Assert.True(popup.Visible);
                    Message outside = Message.Create(zoom.Handle, 0x0201, IntPtr.Zero, IntPtr.Zero);
                    ((IMessageFilter)popup).PreFilterMessage(ref outside);
                    Assert.False(popup.Visible);
                    popup.Dispose();
                }
            });
        }

        private static DialogResult AnswerMessage(Action<Form> answer)
        {
            DialogResult result = DialogResult.None;
            UiThread.Run(() =>
            {
                EventHandler idle = null;
                idle = delegate
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open is CommonControls.Forms.MessageForm && open.Visible && !open.InvokeRequired) { Application.Idle -= idle; answer(open); return; }
                    }
                };
                Application.Idle += idle;
                result = CommonControls.Forms.MessageForm.Show("Remove the edited pictures?", "Tray", MessageBoxButtons.YesNo);
            });
            return result;
        }

        [Fact]
        public void MessageFormAnswersTheClickedButtonAndItsDefaultWhenClosed()
        {
            Assert.Equal(DialogResult.Yes, AnswerMessage(form =>
            {
                foreach (Button button in FindButtons(form)) if (button.Visible && button.DialogResult == DialogResult.Yes) button.PerformClick();
            }));
            Assert.Equal(DialogResult.No, AnswerMessage(form => form.Close()));
        }

        private static IEnumerable<Button> FindButtons(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is Button) yield return (Button)child;
                foreach (Button inner in FindButtons(child)) yield return inner;
            }
        }

        [Fact]
        public void DocumentViewerDrawerTakesADocumentViewer()
        {
            var drawer = (IControlDrawer)Activator.CreateInstance(typeof(CommonControls.PrintLayout.DocumentViewer).Assembly
                .GetType("CommonControls.PrintLayout.DocumentViewerDrawer"), true);
            using (var viewer = new CommonControls.PrintLayout.DocumentViewer())
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                drawer.Draw(viewer, new PresentationArgs(graphics, viewer.ClientRectangle));
            }
        }
    }
}
