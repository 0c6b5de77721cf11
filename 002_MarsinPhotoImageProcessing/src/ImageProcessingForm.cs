/*
 * Builds the image processing dialog shell: a menu strip on top, a status strip at the bottom, a
 * main panel on the left, and a right panel holding a parameters area and a button row, separated
 * by gradient bars. Callers fill the exposed menu and panels and report progress through the
 * status label. They can also collapse the menu and status strip with compact mode, or lock the
 * window's sizing.
 */
namespace Mars.inPhoto.ImageProcessing
{
  using System.Windows.Forms;
  using System.Drawing;
  using Mars.Common.Controls;
  using System.ComponentModel;

  public class ImageProcessingForm : Form
  {
    private IContainer components = null;

    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;

    private Panel mainPanel;
    private Panel rightPanel;

    private MenuStrip mainMenu;
    private Panel verticalSplitter;
    private Panel horizontalSplitter;

    private FlowLayoutPanel buttonsPanel;
    private Panel paramsPanel;

    /// <summary>
    /// Tracks whether compact mode is currently applied, so SetCompactMode resizes only when the
    /// requested state differs from the current one.
    /// </summary>
    private bool compactModeOn;

    public bool SkipButtonEnabled { get; set; }

    public ImageProcessingForm()
    {
      InitializeComponent();

      FormBorderStyle = FormBorderStyle.FixedDialog;

      mainMenu.Renderer = new WindowsVistaRenderer
      {
        ColorTable = new BlueColorTable()
      };

      // These images are read from manifest resources located relative to the namespace and
      // assembly of the WindowsVistaRenderer type.
      statusStrip.BackgroundImage = new Bitmap(typeof(WindowsVistaRenderer), "Images.status_image.png");
      verticalSplitter.BackgroundImage =
        new Bitmap(typeof(WindowsVistaRenderer), "Images.vertical_gradient.png");
      horizontalSplitter.BackgroundImage =
        new Bitmap(typeof(WindowsVistaRenderer), "Images.horizontal_gradient.png");

      // The tinted panel colors set in InitializeComponent are replaced with white at runtime.
      mainPanel.BackColor = Color.White;
      rightPanel.BackColor = Color.White;
      buttonsPanel.BackColor = Color.White;
      paramsPanel.BackColor = Color.White;
    }

    public void UpdateStatus(string status)
    {
      statusLabel.Text = status;
    }

    public void SetCompactMode(bool compactModeOn)
    {
      // Both heights are read once at the start. For example, a 35 px menu and a 37 px status
      // strip give 72, so entering compact mode shrinks the form by 72, grows both panels by 72
      // and moves them up by 35 (the menu height). Leaving compact mode reverses each step. A call
      // that repeats the current state changes nothing.
      var totalComponentHeight = statusStrip.Height + mainMenu.Height;

      if (compactModeOn && !this.compactModeOn)
      {
        Height -= totalComponentHeight;
        mainMenu.Visible = false;
        statusStrip.Visible = false;
        mainPanel.Height += totalComponentHeight;
        rightPanel.Height += totalComponentHeight;
        mainPanel.Top -= mainMenu.Height;
        rightPanel.Top -= mainMenu.Height;
      }
      else if (!compactModeOn && this.compactModeOn)
      {
        Height += totalComponentHeight;
        mainMenu.Visible = true;
        statusStrip.Visible = true;
        mainPanel.Height -= totalComponentHeight;
        rightPanel.Height -= totalComponentHeight;
        mainPanel.Top += mainMenu.Height;
        rightPanel.Top += mainMenu.Height;
      }

      this.compactModeOn = compactModeOn;
    }

    public void ResetWaitCursor()
    {
      this.UseWaitCursor = false;
      this.Cursor = Cursors.Default;
    }

    public void SetLocked(bool locked)
    {
      // Locking fixes the border and removes the sizing grip and the maximize and minimize
      // buttons; unlocking makes the window resizable again.
      FormBorderStyle = locked ? FormBorderStyle.FixedSingle : FormBorderStyle.Sizable;
      statusStrip.SizingGrip = !locked;
      MaximizeBox = !locked;
      MinimizeBox = !locked;
    }


    /// <summary>
    /// Exposed so callers can add menu items; MainPanel, RightPanel, ButtonsPanel and ParamsPanel
    /// below are exposed the same way, for callers to fill with controls.
    /// </summary>
    public MenuStrip MainMenu
    {
      get
      {
        return mainMenu;
      }
    }

    public Panel MainPanel
    {
      get
      {
        return mainPanel;
      }
    }

    public Panel RightPanel
    {
      get
      {
        return rightPanel;
      }
    }

    public Panel ButtonsPanel
    {
      get
      {
        return buttonsPanel;
      }
    }

    public Panel ParamsPanel
    {
      get
      {
        return paramsPanel;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.mainPanel = new System.Windows.Forms.Panel();
      this.rightPanel = new System.Windows.Forms.Panel();
      this.paramsPanel = new System.Windows.Forms.Panel();
      this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.horizontalSplitter = new System.Windows.Forms.Panel();
      this.mainMenu = new System.Windows.Forms.MenuStrip();
      this.verticalSplitter = new System.Windows.Forms.Panel();
      this.rightPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // statusStrip
      // 
      this.statusStrip.AutoSize = false;
      this.statusStrip.BackColor = System.Drawing.SystemColors.Control;
      this.statusStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.statusLabel});
      this.statusStrip.Location = new System.Drawing.Point(0, 524);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.ShowItemToolTips = true;
      this.statusStrip.Size = new System.Drawing.Size(869, 37);
      this.statusStrip.SizingGrip = false;
      this.statusStrip.TabIndex = 7;
      // 
      // statusLabel
      // 
      this.statusLabel.AutoToolTip = true;
      this.statusLabel.BackColor = System.Drawing.Color.Transparent;
      this.statusLabel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.statusLabel.Margin = new System.Windows.Forms.Padding(2, 3, 0, 2);
      this.statusLabel.Name = "statusLabel";
      this.statusLabel.Size = new System.Drawing.Size(777, 32);
      this.statusLabel.Spring = true;
      this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // mainPanel
      // 
      this.mainPanel.Anchor =
        ((System.Windows.Forms.AnchorStyles)
         (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
           | System.Windows.Forms.AnchorStyles.Left)));
      this.mainPanel.BackColor = System.Drawing.Color.LemonChiffon;
      this.mainPanel.Location = new System.Drawing.Point(2, 35);
      this.mainPanel.Name = "mainPanel";
      this.mainPanel.Padding = new System.Windows.Forms.Padding(5, 7, 4, 5);
      this.mainPanel.Size = new System.Drawing.Size(366, 488);
      this.mainPanel.TabIndex = 8;
      // 
      // rightPanel
      // 
      this.rightPanel.Anchor =
        ((System.Windows.Forms.AnchorStyles)
         ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
           | System.Windows.Forms.AnchorStyles.Right)));
      this.rightPanel.BackColor = System.Drawing.Color.Linen;
      this.rightPanel.Controls.Add(this.paramsPanel);
      this.rightPanel.Controls.Add(this.buttonsPanel);
      this.rightPanel.Controls.Add(this.horizontalSplitter);
      this.rightPanel.Location = new System.Drawing.Point(382, 35);
      this.rightPanel.Name = "rightPanel";
      this.rightPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
      this.rightPanel.Size = new System.Drawing.Size(487, 489);
      this.rightPanel.TabIndex = 9;
      // 
      // paramsPanel
      // 
      this.paramsPanel.Anchor =
        ((System.Windows.Forms.AnchorStyles)
         ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
           | System.Windows.Forms.AnchorStyles.Right)));
      this.paramsPanel.BackColor = System.Drawing.Color.Bisque;
      this.paramsPanel.Location = new System.Drawing.Point(4, 3);
      this.paramsPanel.Name = "paramsPanel";
      this.paramsPanel.Size = new System.Drawing.Size(480, 413);
      this.paramsPanel.TabIndex = 2;
      // 
      // buttonsPanel
      // 
      this.buttonsPanel.Anchor =
        ((System.Windows.Forms.AnchorStyles)
         (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
           | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonsPanel.BackColor = System.Drawing.Color.PeachPuff;
      this.buttonsPanel.Location = new System.Drawing.Point(4, 431);
      this.buttonsPanel.Name = "buttonsPanel";
      this.buttonsPanel.Size = new System.Drawing.Size(480, 55);
      this.buttonsPanel.TabIndex = 1;
      this.buttonsPanel.WrapContents = false;
      // 
      // horizontalSplitter
      // 
      this.horizontalSplitter.Anchor =
        ((System.Windows.Forms.AnchorStyles)
         (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
           | System.Windows.Forms.AnchorStyles.Right)));
      this.horizontalSplitter.Location = new System.Drawing.Point(10, 419);
      this.horizontalSplitter.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
      this.horizontalSplitter.Name = "horizontalSplitter";
      this.horizontalSplitter.Size = new System.Drawing.Size(467, 8);
      this.horizontalSplitter.TabIndex = 0;
      // 
      // mainMenu
      // 
      this.mainMenu.AutoSize = false;
      this.mainMenu.Location = new System.Drawing.Point(0, 0);
      this.mainMenu.Name = "mainMenu";
      this.mainMenu.Size = new System.Drawing.Size(869, 35);
      this.mainMenu.TabIndex = 1;
      // 
      // verticalSplitter
      // 
      this.verticalSplitter.Anchor =
        ((System.Windows.Forms.AnchorStyles)
         (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
           | System.Windows.Forms.AnchorStyles.Left)));
      this.verticalSplitter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.verticalSplitter.Location = new System.Drawing.Point(371, 45);
      this.verticalSplitter.Margin = new System.Windows.Forms.Padding(0, 10, 0, 10);
      this.verticalSplitter.Name = "verticalSplitter";
      this.verticalSplitter.Size = new System.Drawing.Size(8, 469);
      this.verticalSplitter.TabIndex = 10;
      // 
      // ImageProcessingForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(869, 561);
      this.Controls.Add(this.verticalSplitter);
      this.Controls.Add(this.rightPanel);
      this.Controls.Add(this.mainPanel);
      this.Controls.Add(this.statusStrip);
      this.Controls.Add(this.mainMenu);
      this.MainMenuStrip = this.mainMenu;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ImageProcessingForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Image Processing";
      this.rightPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
