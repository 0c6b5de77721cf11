/*
 * Stacks four value trackers for brightness, contrast, gamma and sharpness on a white panel and
 * exposes each one for the tab to bind.
 */
namespace Mars.inPhoto.ImageProcessing.Tabs.ImageCorrection
{
    using System.Drawing;
    using System.Windows.Forms;
    using Mars.inPhoto.ImageProcessing.Controls;

    /// <summary>
    /// The Image Correction tab's trackers.
    /// </summary>
    internal class ImageCorrectionControls : UserControl
    {
        #region Properties

        /// <summary>
        /// Only InitializeComponent assigns these trackers, through the private setters.
        /// </summary>
        public TrackerControl BrightnessTracker { get; private set; }

        public TrackerControl ContrastTracker { get; private set; }

        public TrackerControl GammaTracker { get; private set; }

        public TrackerControl SharpnessTracker { get; private set; }

        #endregion

        public ImageCorrectionControls()
        {
            InitializeComponent();
        }

        #region Designer

        /// <summary>
        /// Adds the tracker to this control itself, so the caller only keeps the reference. The
        /// tops step by 45, and the last tracker ends at 145 + 41 = 186 inside the 200 high
        /// control.
        /// </summary>
        private TrackerControl AddTracker(string valueName, int top)
        {
            var tracker = new TrackerControl
            {
                ValueName = valueName,
                Location = new Point(0, top),
                Size = new Size(475, 41),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            this.Controls.Add(tracker);
            return tracker;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BrightnessTracker = AddTracker("Brightness", 10);
            this.ContrastTracker = AddTracker("Contrast", 55);
            this.GammaTracker = AddTracker("Gamma", 100);
            this.SharpnessTracker = AddTracker("Sharpness", 145);
            this.BackColor = Color.White;
            this.Name = "ImageCorrectionControls";
            this.Size = new Size(480, 200);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
