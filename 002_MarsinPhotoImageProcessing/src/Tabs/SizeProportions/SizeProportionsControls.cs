/*
 * Hosts the size-mode list and two panels whose content is swapped to show the active mode's size
 * control and the head frame control. ModeChanged follows every selection change of the list,
 * including those made through SetMode.
 */
namespace Mars.inPhoto.ImageProcessing.Tabs.SizeProportions
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Mars.Common.Controls;
    using Mars.Common.Tools;

    /// <summary>
    /// The Size and Proportions tab's parameters: the size modes, the active mode's control and the
    /// guide frame.
    /// </summary>
    internal class SizeProportionsControls : UserControl
    {
        #region Controls

        private Label lblMode;
        private ComboBox cmbMode;
        private Panel parametersPanel;
        private Panel hintRectPanel;

        #endregion

        /// <summary>
        /// Raised when a mode is chosen, by the user or by SetMode.
        /// </summary>
        public event EventHandler<EventArgs<SizeMode>> ModeChanged = (s, e) => { };

        public SizeProportionsControls()
        {
            InitializeComponent();
            // SelectedIndexChanged fires for selections made from code as well, which is why
            // SetMode also raises ModeChanged.
            cmbMode.SelectedIndexChanged += (s, e) => ModeChanged(this, new EventArgs<SizeMode> { Data = (SizeMode)cmbMode.SelectedItem });
        }

        public void InitModes(IEnumerable<SizeMode> modes)
        {
            cmbMode.Items.Clear();
            // Each mode is shown by its Caption, because the list's DisplayMember names that
            // property.
            cmbMode.Items.AddRange(modes.ToArray<object>());
        }

        public void SetMode(SizeMode mode)
        {
            cmbMode.SelectedItem = mode;
        }

        public void SetHintRectControl(HintRectControl control)
        {
            hintRectPanel.ReplaceChildren(control);
        }

        public void SetParametersControl(IImageSizeControl control)
        {
            // The size control is cast to Control, so any IImageSizeControl passed here must also
            // be a WinForms control.
            parametersPanel.ReplaceChildren((Control)control);
        }

        #region Designer

        private void InitializeComponent()
        {
            this.lblMode = new Label();
            this.cmbMode = new ComboBox();
            this.parametersPanel = new Panel();
            this.hintRectPanel = new Panel();
            this.SuspendLayout();
            // 
            // lblMode
            // 
            this.lblMode.Location = new Point(10, 13);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new Size(60, 20);
            this.lblMode.Text = "Size:";
            // 
            // cmbMode
            // 
            this.cmbMode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbMode.DisplayMember = "Caption";
            this.cmbMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMode.Location = new Point(75, 10);
            this.cmbMode.Name = "cmbMode";
            this.cmbMode.Size = new Size(390, 22);
            // 
            // parametersPanel
            // 
            this.parametersPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.parametersPanel.Location = new Point(5, 45);
            this.parametersPanel.Name = "parametersPanel";
            this.parametersPanel.Size = new Size(470, 110);
            // 
            // hintRectPanel
            // 
            this.hintRectPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.hintRectPanel.Location = new Point(5, 165);
            this.hintRectPanel.Name = "hintRectPanel";
            this.hintRectPanel.Size = new Size(470, 110);
            // 
            // SizeProportionsControls
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.lblMode);
            this.Controls.Add(this.cmbMode);
            this.Controls.Add(this.parametersPanel);
            this.Controls.Add(this.hintRectPanel);
            this.Name = "SizeProportionsControls";
            this.Size = new Size(480, 300);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
