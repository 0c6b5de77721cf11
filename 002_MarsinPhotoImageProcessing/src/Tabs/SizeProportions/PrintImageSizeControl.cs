/*
 * Adds a unit list, a DPI list and a pixel-size label below the inherited width and height boxes.
 * UnitChanged and ResolutionChanged are forwarded from SelectionChangeCommitted, which WinForms
 * raises only when the user picks an item. Setting Unit, Resolution or the lists from code
 * therefore stays silent.
 */
namespace Mars.inPhoto.ImageProcessing.Tabs.SizeProportions
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Mars.inPhoto.ImageProcessing.Processing;

    /// <summary>
    /// The print size: width and height in a print unit, the resolution, and the size in pixels
    /// they give. UnitChanged and ResolutionChanged are raised by the user's choice only.
    /// </summary>
    internal class PrintImageSizeControl : ImageSizeControl
    {
        #region Controls

        private Label lblUnit;
        private Label lblResolution;
        private Label lblPixels;
        private ComboBox cmbUnit;
        private ComboBox cmbResolution;

        #endregion

        public event EventHandler UnitChanged = (s, e) => { };

        public event EventHandler ResolutionChanged = (s, e) => { };

        public PrintImageSizeControl()
        {
            InitializeComponent();
            // SelectionChangeCommitted is not raised when SelectedItem or SelectedIndex is set
            // from code, so these events mark only the user's choices.
            cmbUnit.SelectionChangeCommitted += (s, e) => UnitChanged(this, EventArgs.Empty);
            cmbResolution.SelectionChangeCommitted += (s, e) => ResolutionChanged(this, EventArgs.Empty);
        }

        public SizeUnit Unit
        {
            get { return (SizeUnit)cmbUnit.SelectedItem; }
            set { cmbUnit.SelectedItem = value; }
        }

        /// <summary>
        /// A resolution that is not in the list leaves the choice as it is; the first one is chosen
        /// at start.
        /// </summary>
        public int Resolution
        {
            // SetResolutions must run first, since unboxing a missing selection throws.
            get { return (int)cmbResolution.SelectedItem; }
            set
            {
                // IndexOf compares with Equals, so a boxed 300 matches a listed 300. A value that
                // is not in the list leaves the current choice unchanged.
                var index = cmbResolution.Items.IndexOf(value);
                if (index >= 0) cmbResolution.SelectedIndex = index;
            }
        }

        public void SetUnits(List<SizeUnit> units)
        {
            cmbUnit.Items.Clear();
            // No DisplayMember is set, so each unit is shown by its ToString text.
            cmbUnit.Items.AddRange(units.ToArray<object>());
        }

        public void SetResolutions(int[] resolutions)
        {
            cmbResolution.Items.Clear();
            cmbResolution.Items.AddRange(resolutions.Cast<object>().ToArray());
            // The resolutions array must not be empty, or index 0 throws. Selecting from code
            // raises no ResolutionChanged.
            cmbResolution.SelectedIndex = 0;
        }

        public void SetSizeInPixels(Size size)
        {
            lblPixels.Text = string.Format("{0} x {1} pixels", size.Width, size.Height);
        }

        #region Designer

        private static ComboBox CreateList(int left, int top)
        {
            return new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(left, top), Size = new Size(100, 22) };
        }

        /// <summary>
        /// The base constructor has already run its own InitializeComponent, so this method only
        /// adds the rows at 42 and 77 beneath the base's row at 7 and keeps the base's 470 x 110
        /// size.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblUnit = CreateLabel("Units:", 5, 42);
            this.cmbUnit = CreateList(70, 42);
            this.lblResolution = CreateLabel("DPI:", 190, 42);
            this.cmbResolution = CreateList(255, 42);
            this.lblPixels = CreateLabel("", 5, 77);
            this.lblPixels.Size = new Size(300, 20);
            this.SuspendLayout();
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.cmbUnit);
            this.Controls.Add(this.lblResolution);
            this.Controls.Add(this.cmbResolution);
            this.Controls.Add(this.lblPixels);
            this.Name = "PrintImageSizeControl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
