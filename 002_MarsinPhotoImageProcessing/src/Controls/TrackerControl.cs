/*
 * A slider row for picking an integer: a minus button, a track bar, a plus button, and a split
 * button that shows "name: value" and holds a menu of preset values. Every user action ends in
 * OnValueChanged, which raises ValueChanged with the current value and refreshes the label. These
 * actions are a drag or click on the track, a key release on it, the buttons, and a menu pick.
 * Setting Value from code refreshes the label, and setting Minimum or Maximum rebuilds the ticks
 * and preset menu, but none of these raise ValueChanged. InitializeComponent must run before
 * handlers are wired or properties used, since it creates every child control.
 */
namespace Mars.inPhoto.ImageProcessing.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Mars.Common.Controls;
    using Mars.Common.Tools;

    #region TrackerControl

    public class TrackerControl : UserControl
    {
        #region Fields

        private string name;

        #endregion

        #region Controls

        private ContextMenuStrip valueMenu;
        private SplitButton btnValue;
        private Button btnPlus;
        private Button btnMinus;
        private TrackBar trackBar;

        #endregion

        #region Properties

        public string ValueName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                UpdateValueText();
            }
        }

        public int Value
        {
            get
            {
                return trackBar.Value;
            }
            set
            {
                // Out-of-range values are dropped silently, with no clamping and no event.
                if (value >= trackBar.Minimum && value <= trackBar.Maximum)
                {
                    trackBar.Value = value;
                    UpdateValueText();
                }
            }
        }

        public double FractionValue
        {
            get
            {
                return (double)(Value - Minimum) / (Maximum - Minimum);
            }
            set
            {
                // Truncates toward zero: with range 0..100, a fraction of 0.333 gives 33. A
                // fraction outside 0..1 lands outside the range and is ignored by the Value
                // setter.
                Value = (int)(Minimum + (Maximum - Minimum) * value);
            }
        }

        public int Maximum
        {
            get
            {
                return trackBar.Maximum;
            }
            set
            {
                trackBar.Maximum = value;
                UpdateTicks();
                UpdateValueMenu();
            }
        }

        public int Minimum
        {
            get
            {
                return trackBar.Minimum;
            }
            set
            {
                trackBar.Minimum = value;
                UpdateTicks();
                UpdateValueMenu();
            }
        }

        private void UpdateTicks()
        {
            // Integer halving puts ticks at both ends and the middle: range 0..100 gives a
            // frequency of 50.
            trackBar.TickFrequency = (trackBar.Maximum - trackBar.Minimum) / 2;
        }

        #endregion

        #region Events

        /// <summary>
        /// Starts with an empty handler so OnValueChanged can invoke it without a null check.
        /// </summary>
        [Category("Events")]
        public event EventHandler<EventArgs<int>>
            ValueChanged = (s, e) => { };

        #endregion

        #region Ctor

        public TrackerControl()
        {
            InitializeComponent();
            btnMinus.Click += MinusClick;
            btnPlus.Click += PlusClick;
            trackBar.MouseDown += TrackBarMouseDown;
            trackBar.MouseUp += TrackBarMouseUp;
            // Any key release raises the event, even one that did not move the thumb.
            trackBar.KeyUp += TrackBarKeyUp;
            // ValueName is still null here, so the label shows the value after an empty name.
            UpdateValueText();
            UpdateValueMenu();
        }

        private void TrackBarMouseUp(object sender, MouseEventArgs e)
        {
            OnValueChanged();
        }

        private void TrackBarMouseDown(object sender, MouseEventArgs e)
        {
            // Maps the click X to a value so the thumb jumps to the pointer, assuming a 15 px
            // margin at each end of the track. With width 235 and range 0..100, k = 2.05 and a
            // click at X = 118 gives round(103 / 2.05) = 50. The result is clamped to the range.
            // No event is raised here; MouseUp reports the change.
            var k = (trackBar.Width - 30d) / (trackBar.Maximum - trackBar.Minimum);
            var v = trackBar.Minimum + (int)Math.Round((e.X - 15d) / k);
            if (v < trackBar.Minimum) v = trackBar.Minimum;
            if (v > trackBar.Maximum) v = trackBar.Maximum;
            trackBar.Value = v;
        }

        private void TrackBarKeyUp(object sender, KeyEventArgs e)
        {
            OnValueChanged();
        }

        private void OnValueChanged()
        {
            ValueChanged(this, new EventArgs<int>
            {
                Data = trackBar.Value
            });
            UpdateValueText();
        }

        private void MinusClick(object sender, EventArgs e)
        {
            // The guard keeps the decrement within Minimum, since TrackBar rejects values outside
            // its range.
            if (trackBar.Value > trackBar.Minimum)
            {
                trackBar.Value--;
                OnValueChanged();
            }
        }

        private void PlusClick(object sender, EventArgs e)
        {
            if (trackBar.Value < trackBar.Maximum)
            {
                trackBar.Value++;
                OnValueChanged();
            }
        }

        private void UpdateValueText()
        {
            btnValue.Text = string.Format("{0}: {1}", ValueName, trackBar.Value);
        }

        private void UpdateValueMenu()
        {
            Func<double, ToolStripItem> createItem = fraction =>
            {
                // With range 0..255, the 0.25 fraction gives 63.75, which truncates to 63. The
                // item is labelled "25% (63)", and its Tag keeps 63 for ValueMenuItemClicked.
                var v = (int)(Minimum + (Maximum - Minimum) * fraction);
                var p = (int)(fraction * 100);
                var n = string.Format("{0}% ({1})", p, v);
                return new ToolStripMenuItem(n) { Tag = v };
            };
            // The menu is cleared first so that repeated Minimum or Maximum changes replace the
            // five items instead of adding more.
            valueMenu.Items.Clear();
            valueMenu.Items.Add(createItem(0d));
            valueMenu.Items.Add(createItem(0.25));
            valueMenu.Items.Add(createItem(0.5));
            valueMenu.Items.Add(createItem(0.75));
            valueMenu.Items.Add(createItem(1d));
        }

        private void ValueMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Tag holds the boxed int set in UpdateValueMenu. The setter refreshes the label, and
            // OnValueChanged then raises the event.
            Value = (int)e.ClickedItem.Tag;
            OnValueChanged();
        }

        #endregion

        #region Designer

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // components owns valueMenu, because the menu was created with this container.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// valueMenu becomes the context menu of btnValue. The track bar is anchored on both sides
        /// so it stretches with the control, while the buttons keep their width.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.valueMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnValue = new SplitButton();
            this.btnPlus = new System.Windows.Forms.Button();
            this.btnMinus = new System.Windows.Forms.Button();
            this.trackBar = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // valueMenu
            // 
            this.valueMenu.Name = "valueMenu";
            this.valueMenu.ShowImageMargin = false;
            this.valueMenu.Size = new System.Drawing.Size(36, 4);
            this.valueMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ValueMenuItemClicked);
            // 
            // btnValue
            // 
            this.btnValue.AlwaysDropDown = true;
            this.btnValue.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Right)));
            this.btnValue.ClickedImage = "Clicked";
            this.btnValue.ContextMenuStrip = this.valueMenu;
            this.btnValue.DisabledImage = "Disabled";
            this.btnValue.FocusedImage = "Focused";
            this.btnValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnValue.HoverImage = "Hover";
            this.btnValue.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnValue.ImageKey = "Normal";
            this.btnValue.Location = new System.Drawing.Point(367, 0);
            this.btnValue.Name = "btnValue";
            this.btnValue.NormalImage = "Normal";
            this.btnValue.Size = new System.Drawing.Size(120, 41);
            this.btnValue.TabIndex = 6;
            this.btnValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnValue.UseVisualStyleBackColor = true;
            // 
            // btnPlus
            // 
            this.btnPlus.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Right)));
            this.btnPlus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnPlus.Location = new System.Drawing.Point(301, 0);
            this.btnPlus.Name = "btnPlus";
            this.btnPlus.Size = new System.Drawing.Size(60, 41);
            this.btnPlus.TabIndex = 4;
            this.btnPlus.Text = "+";
            this.btnPlus.UseVisualStyleBackColor = true;
            // 
            // btnMinus
            // 
            this.btnMinus.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)));
            this.btnMinus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnMinus.Location = new System.Drawing.Point(0, 0);
            this.btnMinus.Name = "btnMinus";
            this.btnMinus.Size = new System.Drawing.Size(60, 41);
            this.btnMinus.TabIndex = 5;
            this.btnMinus.Text = "-";
            this.btnMinus.UseVisualStyleBackColor = true;
            // 
            // trackBar
            // 
            this.trackBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | (AnchorStyles.Left | AnchorStyles.Right))));
            this.trackBar.AutoSize = false;
            this.trackBar.BackColor = System.Drawing.Color.White;
            this.trackBar.Location = new System.Drawing.Point(63, 0);
            this.trackBar.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.trackBar.Name = "trackBar";
            this.trackBar.Size = new System.Drawing.Size(235, 41);
            this.trackBar.TabIndex = 3;
            // 
            // TrackerControl
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnValue);
            this.Controls.Add(this.btnPlus);
            this.Controls.Add(this.btnMinus);
            this.Controls.Add(this.trackBar);
            this.Name = "TrackerControl";
            this.Size = new System.Drawing.Size(487, 41);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }

    #endregion
}
