/*
 * Lays out the Face Position tab's navigator, four trackers, two check boxes and a button, and
 * exposes the navigator and trackers for the tab to bind. The check box and button events are
 * raised again as this control's own events with this control as sender, so listeners never deal
 * with the inner controls. The check boxes' current state is read through two boolean properties.
 */
namespace Mars.inPhoto.ImageProcessing.Tabs.FacePosition
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Mars.inPhoto.ImageProcessing.Controls;

    /// <summary>
    /// The Face Position tab's parameters: the navigator, the zoom, centre and rotation trackers,
    /// the display switches and "apply face position".
    /// </summary>
    internal class FacePositionControls : UserControl
    {
        #region Controls

        private NavigatorControl navigator;
        private TrackerControl zoomTracker;
        private TrackerControl centerXTracker;
        private TrackerControl centerYTracker;
        private TrackerControl rotationTracker;
        private CheckBox chkShowFaceGuidelines;
        private CheckBox chkShowFrameHints;
        private Button btnApplyFacePosition;

        #endregion

        #region Properties

        public NavigatorControl Navigator => navigator;

        public TrackerControl ZoomTracker => zoomTracker;

        public TrackerControl CenterXTracker => centerXTracker;

        public TrackerControl CenterYTracker => centerYTracker;

        public TrackerControl RotationTracker => rotationTracker;

        /// <summary>
        /// Reads the live check state on every access, so it always matches what the user sees.
        /// </summary>
        public bool ShowFaceGuidelines => chkShowFaceGuidelines.Checked;

        public bool ShowFrameHints => chkShowFrameHints.Checked;

        #endregion

        #region Events

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event EventHandler ShowFaceGuidelinesClick = (s, e) => { };

        public event EventHandler ShowFrameHintsClick = (s, e) => { };

        public event EventHandler ApplyFacePositionClick = (s, e) => { };

        #endregion

        public FacePositionControls()
        {
            InitializeComponent();
            // The sender is replaced by this control, while the original event arguments are
            // passed on unchanged.
            chkShowFaceGuidelines.CheckedChanged += (s, e) => ShowFaceGuidelinesClick(this, e);
            chkShowFrameHints.CheckedChanged += (s, e) => ShowFrameHintsClick(this, e);
            btnApplyFacePosition.Click += (s, e) => ApplyFacePositionClick(this, e);
        }

        #region Designer

        /// <summary>
        /// The trackers are 41 pixels high and are placed 45 pixels apart (160, 205, 250, 295),
        /// which leaves a 4 pixel gap between them. The rotation tracker ends at 336, just above
        /// the check boxes at 345.
        /// </summary>
        private static TrackerControl CreateTracker(string valueName, int top)
        {
            return new TrackerControl
            {
                ValueName = valueName,
                Location = new Point(0, top),
                Size = new Size(475, 41),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
        }

        private void InitializeComponent()
        {
            this.navigator = new NavigatorControl();
            this.zoomTracker = CreateTracker("Zoom", 160);
            this.centerXTracker = CreateTracker("Center X", 205);
            this.centerYTracker = CreateTracker("Center Y", 250);
            this.rotationTracker = CreateTracker("Rotation", 295);
            this.chkShowFaceGuidelines = new CheckBox();
            this.chkShowFrameHints = new CheckBox();
            this.btnApplyFacePosition = new Button();
            this.SuspendLayout();
            // 
            // navigator
            // 
            this.navigator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.navigator.Location = new Point(5, 5);
            this.navigator.Name = "navigator";
            this.navigator.Size = new Size(465, 150);
            // 
            // chkShowFaceGuidelines: shown, as the image control shows them at start
            // 
            this.chkShowFaceGuidelines.Checked = true;
            this.chkShowFaceGuidelines.Location = new Point(10, 345);
            this.chkShowFaceGuidelines.Name = "chkShowFaceGuidelines";
            this.chkShowFaceGuidelines.Size = new Size(220, 24);
            this.chkShowFaceGuidelines.Text = "Show face guidelines";
            // 
            // chkShowFrameHints
            // 
            this.chkShowFrameHints.Checked = true;
            this.chkShowFrameHints.Location = new Point(10, 372);
            this.chkShowFrameHints.Name = "chkShowFrameHints";
            this.chkShowFrameHints.Size = new Size(220, 24);
            this.chkShowFrameHints.Text = "Show frame hints";
            // 
            // btnApplyFacePosition
            // 
            this.btnApplyFacePosition.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnApplyFacePosition.Location = new Point(265, 348);
            this.btnApplyFacePosition.Name = "btnApplyFacePosition";
            this.btnApplyFacePosition.Size = new Size(205, 40);
            this.btnApplyFacePosition.Text = "Apply face position";
            this.btnApplyFacePosition.UseVisualStyleBackColor = true;
            // 
            // FacePositionControls
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.navigator);
            this.Controls.Add(this.zoomTracker);
            this.Controls.Add(this.centerXTracker);
            this.Controls.Add(this.centerYTracker);
            this.Controls.Add(this.rotationTracker);
            this.Controls.Add(this.chkShowFaceGuidelines);
            this.Controls.Add(this.chkShowFrameHints);
            this.Controls.Add(this.btnApplyFacePosition);
            this.Name = "FacePositionControls";
            this.Size = new Size(480, 400);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
