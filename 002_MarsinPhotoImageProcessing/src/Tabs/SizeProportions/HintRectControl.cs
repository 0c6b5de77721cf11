/*
 * Shows the head frame as four number boxes and reports the user's edits through HintRectChanged.
 * While the code sets the values, precision or minimum, the updating flag is raised so that those
 * programmatic changes stay silent. The values go in and out as float arrays in the order centre
 * X, centre Y, width, height.
 */
namespace Mars.inPhoto.ImageProcessing.Tabs.SizeProportions
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// The guide frame for the head as centre X, centre Y, width and height; HintRectChanged is
    /// raised by the user's edits only.
    /// </summary>
    internal class HintRectControl : UserControl
    {
        #region Controls

        private Label lblCaption;
        private NumericUpDown[] numbers;

        #endregion

        /// <summary>
        /// When true, ValueChanged events come from code rather than from the user, so
        /// HintRectChanged is not raised.
        /// </summary>
        private bool updating;

        public event EventHandler HintRectChanged = (s, e) => { };

        public HintRectControl()
        {
            InitializeComponent();
            foreach (var number in numbers)
            {
                number.ValueChanged += (s, e) =>
                {
                    if (!updating) HintRectChanged(this, EventArgs.Empty);
                };
            }
        }

        /// <summary>
        /// values must hold at least four entries in box order. A value below a box's minimum is
        /// raised to that minimum, while a value above 100000 makes NumericUpDown throw.
        /// </summary>
        public void SetHintRectParams(float[] values)
        {
            updating = true;
            for (var i = 0; i < numbers.Length; i++)
            {
                numbers[i].Value = Math.Max(numbers[i].Minimum, (decimal)values[i]);
            }
            updating = false;
        }

        public float[] GetHintRectParams()
        {
            return numbers.Select(x => (float)x.Value).ToArray();
        }

        /// <summary>
        /// The frame's width and height take no value below the smallest step.
        /// </summary>
        public void SetPrecision(int decimals)
        {
            updating = true;
            foreach (var number in numbers)
            {
                number.DecimalPlaces = decimals;
            }
            // For example, decimals 1 gives a minimum of 0.1 and decimals 0 gives 1. Raising a
            // minimum above the current value moves the value up, and the updating flag keeps that
            // change from being reported.
            numbers[2].Minimum = numbers[3].Minimum = (decimal)Math.Pow(10, -decimals);
            updating = false;
        }

        public void SetUnitName(string caption)
        {
            lblCaption.Text = string.Format("Head frame ({0}):", caption);
        }

        #region Designer

        /// <summary>
        /// i % 2 picks the column and i / 2 picks the row, so Width (i = 2) sits at left 5, top 105
        /// and Height at left 190, top 105.
        /// </summary>
        private void InitializeComponent()
        {
            var captions = new[] { "Center X:", "Center Y:", "Width:", "Height:" };
            this.lblCaption = new Label { Location = new Point(5, 5), Size = new Size(300, 20) };
            this.numbers = new NumericUpDown[captions.Length];
            this.SuspendLayout();
            this.Controls.Add(this.lblCaption);
            for (var i = 0; i < captions.Length; i++)
            {
                var left = 5 + i % 2 * 185;
                var top = 35 + i / 2 * 35;
                this.Controls.Add(new Label { Text = captions[i], Location = new Point(left, top + 3), Size = new Size(65, 20) });
                this.numbers[i] = new NumericUpDown { Location = new Point(left + 70, top), Size = new Size(100, 22), Minimum = -100000, Maximum = 100000 };
                this.Controls.Add(this.numbers[i]);
            }
            this.BackColor = Color.White;
            this.Name = "HintRectControl";
            this.Size = new Size(470, 110);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
