using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CommonControls.Reticals;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// 013 CommonControls: rules of the control families that can break.
    /// </summary>
    public class CommonControlsTests
    {
        private static Retical NewCropRetical()
        {
            // A 100 x 50 crop frame centred at (100, 100), aspect 2:1, not rotated.
            return new Retical(new PointF(100, 100), 100, 50, 0, 2, 1);
        }

        private static ReticalOperationArguments Dragging(ReticalPointRelation edge, bool lockAspect)
        {
            return new ReticalOperationArguments
            {
                HookedBorder = edge,
                LockAspectRatio = lockAspect,
                PictureBound = new RectangleF(0, 0, 400, 300),
                ResizeMinimumSize = new SizeF(10, 10)
            };
        }

        [Fact]
        public void CropFrameKeepsItsAspectWhenLocked()
        {
            Retical retical = NewCropRetical();

            bool done = new ResizeReticalOperation().Run(new PointF(150, 100), new PointF(170, 100), 1f,
                retical, Dragging(ReticalPointRelation.RightEdge, true));

            Assert.True(done);
            Assert.Equal(120f, retical.Width, 3);
            Assert.Equal(60f, retical.Height, 3);
        }

        [Fact]
        public void CropFrameChangesOneSideWhenUnlocked()
        {
            Retical retical = NewCropRetical();

            new ResizeReticalOperation().Run(new PointF(150, 100), new PointF(170, 100), 1f,
                retical, Dragging(ReticalPointRelation.RightEdge, false));

            Assert.Equal(120f, retical.Width, 3);
            Assert.Equal(50f, retical.Height, 3);
        }

        [Fact]
        public void CropFrameResizeOutOfThePictureIsUndone()
        {
            Retical retical = NewCropRetical();

            // With the aspect locked, widening to 349 makes the frame 174.5 high, so its bottom
            // corners leave a 150-high picture.
            ReticalOperationArguments arguments = Dragging(ReticalPointRelation.RightEdge, true);
            arguments.PictureBound = new RectangleF(0, 0, 400, 150);
            bool done = new ResizeReticalOperation().Run(new PointF(150, 100), new PointF(399, 100), 1f,
                retical, arguments);

            Assert.False(done);
            Assert.Equal(100f, retical.Width, 3);
            Assert.Equal(50f, retical.Height, 3);
            Assert.Equal(new PointF(100, 100), retical.OriginalPosition);
        }

        [Fact]
        public void NumericUpDownTakesDigitsTypedBelowItsMinimum()
        {
            // The copy size box: 10 to 500. Its text is selected and 1 then 5 are typed over it.
            UiThread.Run(() =>
            {
                using (Form form = new Form())
                {
                    CommonControls.TextBox.CustomNumericUpDown upDown = new CommonControls.TextBox.CustomNumericUpDown { MaxValue = 500, MinValue = 10 };
                    form.Controls.Add(upDown);
                    form.Show();
                    upDown.Value = 100;
                    TextBox box = (TextBox)typeof(CommonControls.TextBox.CustomNumericUpDown)
                        .GetField("m_ValueTextBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(upDown);
                    MethodInfo wndProc = typeof(TextBox).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                    box.Focus();
                    box.SelectAll();
                    foreach (char digit in "15")
                    {
                        // A key press reaches the box as key down, character and key up.
                        foreach (int msg in new[] { 0x0100, 0x0102, 0x0101 })
                        {
                            wndProc.Invoke(box, new object[] { Message.Create(box.Handle, msg, (IntPtr)(msg == 0x0102 ? digit : (int)Keys.D0 + digit - '0'), IntPtr.Zero) });
                        }
                    }

                    Assert.Equal("15", box.Text);
                    Assert.Equal(15m, upDown.Value);
                }
            });
        }
    }
}
