/*
 * Runs ImageProcessor.ProcessImage end to end in the Auto, SemiAuto and Manual modes, and also
 * Configure and the ProcessPhoto example's Main. Dialog tests register their actions first through
 * TestSupport.WhenDialogShown, and that dialog opens inside the processing call. Tests that change
 * Settings.Default put the old value back in finally, since later tests read the same settings.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mars.inPhoto.ImageProcessing;
using Mars.inPhoto.ImageProcessing.Properties;
using Xunit;

namespace MarsinPhoto.Tests
{
    public class ImageProcessorTests
    {
        [LinuxX64Fact]
        public void Auto_GivesTheStoredPrintSizeWithTheHeadInTheGuideFrame()
        {
            // Auto opens no dialog, so no callback is registered before this call.
            var result = ImageProcessor.ProcessImage(TestSupport.Portrait, ImageProcessorMode.Auto);

            Assert.Equal(ImageProcessingOutcome.Save, result.Outcome);
            // 35 x 45 mm at 300 DPI
            Assert.Equal(new Size(413, 531), result.Image.Size);
            Assert.Equal(300, result.DPI);
            // OverwriteDPI tells the caller to write the 300 DPI into the saved file.
            Assert.True(result.OverwriteDPI);

            // The guide frame 7, 4, 21 x 30 mm is 83, 47, 248 x 354 pixels.
            var detector = new FaceDetector();
            detector.Execute((Bitmap)result.Image);
            Assert.True(detector.FaceFound);
            var head = detector.HeadRectangle;
            var headCenter = new Point(head.X + head.Width / 2, head.Y + head.Height / 2);
            // Running the detector again on the result checks placement by the centre of the new
            // head, which must fall inside the guide frame.
            Assert.True(new Rectangle(83, 47, 248, 354).Contains(headCenter), head.ToString());
        }

        [LinuxX64Fact]
        public void SemiAutoModes_ShowTheDialogOnlyWhenNoFaceIsFoundOrTheFrameDoesNotFit()
        {
            // A face that fits: no dialog, the result comes back at once.
            var fits = ImageProcessor.ProcessImage(TestSupport.Portrait, ImageProcessorMode.SemiAutoStrict);
            Assert.Equal(ImageProcessingOutcome.Save, fits.Outcome);

            // A small guide frame asks for more than the photo holds around the head.
            var height = Settings.Default.HintRectHeight;
            // Five is far below the normal guide frame height, which makes the frame too small
            // around the detected head.
            Settings.Default.HintRectHeight = 5;
            try
            {
                // Auto reports FrameNotFit without a dialog, while SemiAuto below opens the dialog
                // for the same photo.
                var notFit = ImageProcessor.ProcessImage(TestSupport.Portrait, ImageProcessorMode.Auto);
                Assert.Equal(ImageProcessingOutcome.FrameNotFit, notFit.Outcome);

                TestSupport.WhenDialogShown(form => TestSupport.ClickButton(form, "Cancel"));
                var asked = ImageProcessor.ProcessImage(TestSupport.Portrait, ImageProcessorMode.SemiAuto);
                Assert.Equal(ImageProcessingOutcome.Cancel, asked.Outcome);
            }
            finally
            {
                // The height is put back even when an assert fails, because the other tests expect
                // the stored frame.
                Settings.Default.HintRectHeight = height;
            }

            // No face: the whole image is the head.
            using var blank = new Bitmap(300, 400);
            using (var graphics = Graphics.FromImage(blank)) graphics.Clear(Color.White);
            // This third argument is the flag that the Locked test passes as true.
            var noFace = ImageProcessor.ProcessImage(blank, ImageProcessorMode.Auto, false);
            Assert.Equal(ImageProcessingOutcome.FaceNotFound, noFace.Outcome);
            // Even with no face found, an image is still returned.
            Assert.NotNull(noFace.Image);
        }

        [LinuxX64Fact]
        public void Manual_SaveReturnsTheImage_AndClosingTheWindowCancels()
        {
            // Save closes the dialog, and the result is the 413 x 531 print size.
            TestSupport.WhenDialogShown(form => TestSupport.ClickButton(form, "Save"));

            var result = ImageProcessor.ProcessImage(TestSupport.Portrait, ImageProcessorMode.Manual);

            Assert.Equal(ImageProcessingOutcome.Save, result.Outcome);
            Assert.Equal(new Size(413, 531), result.Image.Size);

            // Closing the window without a button counts as Cancel.
            TestSupport.WhenDialogShown(form => form.Close());
            Assert.Equal(ImageProcessingOutcome.Cancel, ImageProcessor.ProcessImage(TestSupport.Portrait, ImageProcessorMode.Manual).Outcome);
        }

        [LinuxX64Fact]
        public void Locked_DisablesSetAsDefault_AndSkipIsOffered()
        {
            bool setAsDefault = true, skip = false;
            TestSupport.WhenDialogShown(form =>
            {
                setAsDefault = FileItem(form, "Set as default").Enabled;
                skip = FileItem(form, "Skip").Enabled;
                // Skip is clicked from the File menu, and ProcessImage returns with the Skip
                // outcome.
                FileItem(form, "Skip").PerformClick();
            });

            using var photo = new Bitmap(TestSupport.Portrait);
            // The third argument true turns Set as default off and Skip on.
            var result = ImageProcessor.ProcessImage(photo, ImageProcessorMode.Manual, true);

            Assert.False(setAsDefault);
            Assert.True(skip);
            Assert.Equal(ImageProcessingOutcome.Skip, result.Outcome);
        }

        [LinuxX64Fact]
        public void Configure_DisablesSkipAndSetAsDefault_AndSaveStoresTheSettings()
        {
            bool setAsDefault = true, skip = true;
            TestSupport.WhenDialogShown(form =>
            {
                setAsDefault = FileItem(form, "Set as default").Enabled;
                skip = FileItem(form, "Skip").Enabled;
                TestSupport.ClickButton(form, "Save");
            });

            // Configure opens the same dialog with no photo to process, and there Skip and Set as
            // default are both disabled.
            ImageProcessor.Configure();

            Assert.False(setAsDefault);
            Assert.False(skip);
            // A new Settings instance reads the stored values, so equality shows that Save stored
            // what Settings.Default holds.
            Assert.Equal(Settings.Default.ResultImageSize, new Settings().ResultImageSize);
        }

        [LinuxX64Fact]
        public void SetAsDefault_StoresTheCorrectionMadeInTheDialog()
        {
            var brightness = Settings.Default.Brightness;
            try
            {
                TestSupport.WhenDialogShown(form =>
                {
                    form.MainMenu.Items.Cast<ToolStripItem>().First(x => x.Text == "Image Correction").PerformClick();
                    // The Image Correction tab fills ParamsPanel. Its first tracker is taken as
                    // brightness, and one + press adds 1.
                    var tracker = form.ParamsPanel.Controls[0].Controls.OfType<Mars.inPhoto.ImageProcessing.Controls.TrackerControl>().First();
                    tracker.Controls.OfType<Button>().First(x => x.Text == "+").PerformClick();
                    FileItem(form, "Set as default").PerformClick();
                    // Cancel after Set as default keeps the stored settings while the outcome is
                    // still Cancel.
                    TestSupport.ClickButton(form, "Cancel");
                });

                var result = ImageProcessor.ProcessImage(TestSupport.Portrait, ImageProcessorMode.Manual);

                Assert.Equal(ImageProcessingOutcome.Cancel, result.Outcome);
                // The new value is read back from storage through a fresh Settings instance, not
                // from Settings.Default.
                Assert.Equal(brightness + 1, new Settings().Brightness);
            }
            finally
            {
                // The brightness is restored and saved again so that the stored file does not keep
                // the test's +1.
                Settings.Default.Brightness = brightness;
                Settings.Default.Save();
            }
        }

        [LinuxX64Fact]
        public void Example_WritesNoFileOnCancel()
        {
            var output = Path.Combine(Path.GetTempPath(), "MarsinPhoto.Tests.cancel.jpg");
            // The fixed file name is deleted first, so a file left by an earlier run cannot hide a
            // write made on Cancel.
            File.Delete(output);
            TestSupport.WhenDialogShown(form => TestSupport.ClickButton(form, "Cancel"));

            // The example program is loaded by assembly name, and its non-public static Main is
            // called with the mode, the input path and the output path.
            var main = Assembly.Load("ProcessPhoto").GetType("ProcessPhoto.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            var exitCode = main.Invoke(null, new object[] { new[] { "Manual", TestSupport.Portrait, output } });

            // Main returns 0 on Cancel, and File.Exists shows that no output file was written.
            Assert.Equal(0, exitCode);
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void Form_ShowsTheStatus_AndCompactModeTakesTheStripsAwayOnce()
        {
            using var form = new ImageProcessingForm();
            var height = form.Height;
            var panelTop = form.MainPanel.Top;
            var strip = form.Controls.OfType<StatusStrip>().Single();

            form.UpdateStatus("Face found");
            form.SetCompactMode(true);
            // A second call with true must not shrink the form again, so the height drops by the
            // strip and the menu only once.
            form.SetCompactMode(true);

            Assert.Contains(strip.Items.Cast<ToolStripItem>(), x => x.Text == "Face found");
            Assert.Equal(height - strip.Height - form.MainMenu.Height, form.Height);
            form.SetCompactMode(false);
            Assert.Equal(height, form.Height);
            // Turning compact mode off restores both the height and the main panel's position.
            Assert.Equal(panelTop, form.MainPanel.Top);
        }

        private static ToolStripItem FileItem(ImageProcessingForm form, string text)
        {
            // The File menu is the first item of the main menu.
            var file = (ToolStripMenuItem)form.MainMenu.Items[0];
            return file.DropDownItems.Cast<ToolStripItem>().First(x => x.Text == text);
        }
    }
}
