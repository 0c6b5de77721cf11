/*
 * Edits the result's width and height and raises ImageSizeChanged only for the user's changes,
 * because values set through ImageSize are marked with the updating flag. The layout helpers are
 * shared with PrintImageSizeControl, which adds rows below these boxes.
 */
namespace Mars.inPhoto.ImageProcessing.Tabs.SizeProportions
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Width and height of the result; ImageSizeChanged is raised by the user's edits only.
    /// </summary>
    internal class ImageSizeControl : UserControl, IImageSizeControl
    {
        #region Controls

        private Label lblWidth;
        private Label lblHeight;
        private NumericUpDown numWidth;
        private NumericUpDown numHeight;

        #endregion

        private bool updating;

        public event EventHandler ImageSizeChanged = (s, e) => { };

        public ImageSizeControl()
        {
            InitializeComponent();
            numWidth.ValueChanged += SizeValueChanged;
            numHeight.ValueChanged += SizeValueChanged;
        }

        /// <summary>
        /// The setter raises anything below 1 to 1, while a value above 100000 makes NumericUpDown
        /// throw. Both boxes are set under the flag, so no event is raised partway through with a
        /// width that is new and a height that is stale.
        /// </summary>
        public SizeF ImageSize
        {
            get { return new SizeF((float)numWidth.Value, (float)numHeight.Value); }
            set
            {
                updating = true;
                numWidth.Value = Math.Max(numWidth.Minimum, (decimal)value.Width);
                numHeight.Value = Math.Max(numHeight.Minimum, (decimal)value.Height);
                updating = false;
            }
        }

        /// <summary>
        /// Only the shown decimal places change here: the minimum stays 1, so fractional sizes
        /// below 1 are never accepted.
        /// </summary>
        public void SetPrecision(int decimals)
        {
            numWidth.DecimalPlaces = decimals;
            numHeight.DecimalPlaces = decimals;
        }

        private void SizeValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                ImageSizeChanged(this, EventArgs.Empty);
            }
        }

        #region Designer

        /// <summary>
        /// The label is shifted 3 pixels down so its text lines up with the number box beside it;
        /// it is protected so the derived print control uses the same layout.
        /// </summary>
        protected static Label CreateLabel(string text, int left, int top)
        {
            return new Label { Text = text, Location = new Point(left, top + 3), Size = new Size(60, 20) };
        }

        private static NumericUpDown CreateNumber(int left, int top)
        {
            // The minimum of 1 keeps both sides positive, so the result size is never zero.
            return new NumericUpDown { Location = new Point(left, top), Size = new Size(100, 22), Minimum = 1, Maximum = 100000 };
        }

        private void InitializeComponent()
        {
            this.lblWidth = CreateLabel("Width:", 5, 7);
            this.numWidth = CreateNumber(70, 7);
            this.lblHeight = CreateLabel("Height:", 190, 7);
            this.numHeight = CreateNumber(255, 7);
            this.SuspendLayout();
            this.BackColor = Color.White;
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.numWidth);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.numHeight);
            this.Name = "ImageSizeControl";
            this.Size = new Size(470, 110);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
