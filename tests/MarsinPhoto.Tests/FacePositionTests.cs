/*
 * Drives the Face Position tab of the processing dialog through its image control, its trackers
 * and the Size and Proportions tab. Each dialog test registers a callback with
 * TestSupport.WhenDialogShown before ImageProcessor.ProcessImage opens the dialog in Manual mode.
 * The callback works the controls and copies readings into locals, and the asserts run after the
 * dialog closes. Mouse and selection events are raised by calling the controls' protected On
 * methods through reflection. Private fields and the tab are also reached through reflection, so
 * renaming them breaks these tests at run time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mars.inPhoto.ImageProcessing;
using Mars.inPhoto.ImageProcessing.Controls;
using Mars.inPhoto.ImageProcessing.Processing;
using Mars.inPhoto.ImageProcessing.Tabs;
using Mars.inPhoto.ImageProcessing.Tabs.FacePosition;
using Mars.inPhoto.ImageProcessing.Tabs.SizeProportions;
using Xunit;

namespace MarsinPhoto.Tests
{
    public class FacePositionTests
    {
        [LinuxX64Fact]
        public void DraggingAGuideline_LeavesItOnThePhotoWhereItWasReleased()
        {
            // These locals are written inside the callback and checked only after ProcessImage
            // returns.
            Rectangle before = default, pressed = default, dragged = default;
            float displayZoom = 0;
            TestSupport.WhenDialogShown(form =>
            {
                var (control, _, parameters) = FacePosition(form);
                before = control.GetGuidelinesRect();
                // The control's own zoom of result pixels, with which it draws the lines.
                displayZoom = (float)typeof(ImageControl).GetField("displayZoom", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
                // The pointer is pressed at the screen position of a guideline: its result-pixel
                // coordinate times displayZoom, with the control's centre as the x.
                var center = new Point(control.Width / 2, control.Height / 2);

                // Held, the view doubles around the pressed point and puts it on the centre, where
                // the pointer goes: pressed and released there, the bottom line stays.
                Drag(control, new Point(center.X, (int)Math.Round(before.Bottom * displayZoom)), center);
                // Pressing and releasing at the centre must leave every guideline as it was.
                pressed = control.GetGuidelinesRect();
                // 30 px below the centre of the doubled view is 15 px below the pressed point.
                Drag(control, new Point(center.X, (int)Math.Round(before.Top * displayZoom)), center, new Point(center.X, center.Y + 30));
                dragged = control.GetGuidelinesRect();
                TestSupport.ClickButton(form, "Cancel");
            });

            // The dialog only appears inside this call, which runs the registered callback and
            // returns after Cancel.
            ImageProcessor.ProcessImage(TestSupport.Portrait, ImageProcessorMode.Manual);

            Assert.Equal(before, pressed);
            // The allowance of 1 result pixel covers the rounding of the pressed point.
            Assert.InRange(dragged.Top - before.Top, 15 / displayZoom - 1, 15 / displayZoom + 1);
            Assert.Equal(before.Bottom, dragged.Bottom);
        }

        [LinuxX64Fact]
        public void GuidelinesStayOnTheFace_ThroughZoomCentreResolutionAndSize()
        {
            // Each Apply reading is added here, and all of them must stay within 2 px of the
            // first.
            var heads = new List<Rectangle>();
            double centerX = 0, zoom = 0;
            int trackerValue = 0, guidelinesShift = 0;
            TestSupport.WhenDialogShown(form =>
            {
                var (control, controls, parameters) = FacePosition(form);
                var apply = controls.Controls.OfType<Button>().First(x => x.Text == "Apply face position");
                heads.Add(parameters.HeadRectangle);

                // A wheel notch zooms the image and the guidelines about the frame's centre.
                Raise(control, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
                apply.PerformClick();
                heads.Add(parameters.HeadRectangle);

                var guidelines = control.GetGuidelinesRect();
                zoom = parameters.ImageZoom;
                var plus = controls.CenterXTracker.Controls.OfType<Button>().First(x => x.Text == "+");
                // Ten presses of + raise the centre tracker. The guidelines must then move by -10
                // times the image zoom, and FrameCenterX must equal the tracker's value.
                for (var i = 0; i < 10; i++) plus.PerformClick();
                centerX = parameters.FrameCenterX;
                trackerValue = controls.CenterXTracker.Value;
                guidelinesShift = control.GetGuidelinesRect().X - guidelines.X;
                apply.PerformClick();
                heads.Add(parameters.HeadRectangle);

                // 600 DPI, then 40 mm wide, on the Size and Proportions tab.
                Tab(form, "Size and Proportions");
                var size = All(form).OfType<PrintImageSizeControl>().First();
                var resolution = size.Controls.OfType<ComboBox>().First(x => x.Items.Contains(600));
                // Setting SelectedItem alone does not commit the choice, so the commit event is
                // raised by hand.
                resolution.SelectedItem = 600;
                Raise(resolution, "OnSelectionChangeCommitted", EventArgs.Empty);
                Tab(form, "Face Position");
                apply.PerformClick();
                heads.Add(parameters.HeadRectangle);

                Tab(form, "Size and Proportions");
                // The leftmost numeric box is taken as the width. At 600 DPI, 40 mm gives 40 /
                // 25.4 x 600 = 944.9, or 945 px.
                size.Controls.OfType<NumericUpDown>().OrderBy(x => x.Left).First().Value = 40;
                Tab(form, "Face Position");
                apply.PerformClick();
                heads.Add(parameters.HeadRectangle);
                TestSupport.ClickButton(form, "Save");
            });

            var result = ImageProcessor.ProcessImage(TestSupport.Portrait, ImageProcessorMode.Manual);

            // The height is still 45 mm: 45 / 25.4 x 600 = 1063 px, so only the width changed.
            Assert.Equal(new Size(945, 1063), result.Image.Size);
            Assert.Equal(trackerValue, centerX, 3);
            // The allowance of 1 px covers rounding of the shifted guideline rectangle.
            Assert.InRange(guidelinesShift, -10 * zoom - 1, -10 * zoom + 1);
            Assert.All(heads, head =>
            {
                Assert.InRange(head.X - heads[0].X, -2, 2);
                Assert.InRange(head.Y - heads[0].Y, -2, 2);
                Assert.InRange(head.Width - heads[0].Width, -2, 2);
                Assert.InRange(head.Height - heads[0].Height, -2, 2);
            });
        }

        [Fact]
        public void ClickOnTheTrack_MapsItFromTheMinimumToTheMaximum()
        {
            var tracker = new TrackerControl { Minimum = -180, Maximum = 180 };
            var track = tracker.Controls.OfType<TrackBar>().Single();

            // A press 15 px in gives the minimum, and a press in the track's middle gives about 0,
            // halfway between -180 and 180.
            Raise(track, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 15, 10, 0));
            Assert.Equal(-180, tracker.Value);
            Raise(track, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, track.Width / 2, 10, 0));
            Assert.InRange(tracker.Value, -1, 1);
        }

        /// <summary>
        /// The dialog's image control, and the Face Position tab's controls and parameters, which
        /// the tab hands to the image control's events.
        /// </summary>
        private static (ImageControl, FacePositionControls, IImageProcessingParameters) FacePosition(ImageProcessingForm form)
        {
            var control = All(form).OfType<ImageControl>().First();
            // The control's private ImageMove delegate lists its subscribers. The FacePositionTab
            // among them owns the parameters, which sit in a private field declared on
            // ImageProcessingTabBase. A renamed field makes GetField return null and the call
            // fail.
            var imageMove = (Delegate)typeof(ImageControl).GetField("ImageMove", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
            var tab = imageMove.GetInvocationList().Select(x => x.Target).OfType<FacePositionTab>().First();
            var parameters = typeof(ImageProcessingTabBase).GetField("parameters", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tab);
            return (control, All(form).OfType<FacePositionControls>().First(), (IImageProcessingParameters)parameters);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Depth first, each control comes before its children, so First picks the earliest
            // match in that order.
            return parent.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        private static void Drag(Control control, Point start, params Point[] moves)
        {
            // The left button is held through every move and released at the last point, so moves
            // must contain at least one point.
            Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, start.X, start.Y, 0));
            foreach (var point in moves)
            {
                Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, point.X, point.Y, 0));
            }
            Raise(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, moves.Last().X, moves.Last().Y, 0));
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // The method is looked up by name and by the exact type of e. EventArgs.Empty
            // therefore matches handlers taking plain EventArgs, and a mismatch returns null and
            // throws here.
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                   .Invoke(control, new object[] { e });
        }

        private static void Tab(ImageProcessingForm form, string caption)
        {
            // Tabs are switched through the top-level items of the main menu, matched by caption.
            form.MainMenu.Items.Cast<ToolStripItem>().First(x => x.Text == caption).PerformClick();
        }
    }
}
