/*
 * Wraps the image processing dialog. The Save, Skip and Cancel commands come from buttons, the
 * File menu or the Escape key, and each one stores an outcome and closes the form. Show blocks on
 * the modal dialog and returns that stored outcome. SetTabs adds one menu entry per tab and shows
 * the first tab, and "Set as default" raises SetAsDefault for the owner to handle.
 */
using System;
using System.Collections.Generic;
using Mars.Common.Controls;
using Mars.inPhoto.ImageProcessing.Properties;
using System.Linq;
using Mars.Common.Tools;
using Mars.inPhoto.ImageProcessing.Tabs;
using System.Windows.Forms;
using System.Drawing;

namespace Mars.inPhoto.ImageProcessing
{
    internal class ImageProcessingFormPresenter
    {
        private readonly bool isConfiguration;
        private readonly bool allowOverwriteSettings;

        private readonly ImageProcessingForm form;
        private ImageProcessingOutcome outcome = ImageProcessingOutcome.Cancel;

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event EventHandler SetAsDefault = (s, e) => { };

        private readonly List<ToolStripMenuItem> tabItems = new List<ToolStripMenuItem>();


        public ImageProcessingFormPresenter(bool isConfiguration, bool allowOverwriteSettings)
        {
            this.isConfiguration = isConfiguration;
            this.allowOverwriteSettings = allowOverwriteSettings;

            // KeyPreview lets the form see key presses before the focused control, so Escape works
            // anywhere in the dialog.
            form = new ImageProcessingForm
            {
                KeyPreview = true
            };
            form.KeyUp += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    this.Cancel(this, EventArgs.Empty);
                }
            };

            InitButtons();
            BuildMenu();
        }

        private void InitButtons()
        {
            Func<string, EventHandler, CommandLink> buttonCreator = (text, click) =>
            {
                var button = new CommandLink
                {
                    Font = new Font("Tahoma", 12F),
                    HeaderText = text,
                    DescriptionText = "",
                    Padding = new Padding(0, 0, 40, 0),
                    Height = 40, Width = 100
                };

                button.Click += click;

                return button;

            };

            form.ButtonsPanel.Controls.Add(buttonCreator("Save", Save));
            form.ButtonsPanel.Controls.Add(buttonCreator("Cancel", Cancel));
        }

        private void BuildMenu()
        {
            var menu = new MenuItemAdapter(Resources.Menu_File);
            // Enabled only when the caller allows overwriting settings.
            menu.Items.Add(new MenuItemAdapter("Set as default", null, SetAsDefaultClick)
            {
                Enabled = allowOverwriteSettings
            });
            menu.Items.Add(new MenuItemSeparator());
            menu.Items.Add(new MenuItemAdapter("Save", null, Save));
            // Skipping is not offered in configuration mode.
            menu.Items.Add(new MenuItemAdapter("Skip", null, Skip)
            {
                Enabled = !isConfiguration
            });

            menu.Items.Add(new MenuItemAdapter("Cancel", null, Cancel));
            
            var menuItems = new List<MenuItemAdapter> { menu };
            form.MainMenu.Items.AddRange(menuItems.Select(x => x.GetToolStripItem()).ToArray());
        }

        private void Skip(object sender, EventArgs e)
        {
            outcome = ImageProcessingOutcome.Skip;
            form.Close();
        }

        private void Save(object sender, EventArgs e)
        {
            outcome = ImageProcessingOutcome.Save;
            form.Close();
        }


        private void Cancel(object sender, EventArgs e)
        {
            outcome = ImageProcessingOutcome.Cancel;
            form.Close();
        }

        private void SetAsDefaultClick(object sender, EventArgs e)
        {
            SetAsDefault(this, EventArgs.Empty);
        }

        public ImageProcessingOutcome Show()
        {
            form.ShowDialog();
            // A dialog is not disposed when it closes.
            form.Dispose();
            // Closing the window any other way, e.g. with its close button, cancels.
            return outcome;
        }

        /// <summary>
        /// Expects at least one tab; an empty array throws. Each tab gets a top-level menu entry
        /// that activates it when clicked.
        /// </summary>
        public void SetTabs(params IImageProcessingTab[] tabs)
        {
            if (!tabs.Any()) {
                throw new ArgumentException("There should be at least one tab.");
            }

            foreach (var tab in tabs)
            {
                // Gives each lambda its own copy of the tab to capture.
                var localTab = tab;
                var item = (ToolStripMenuItem) form.MainMenu.Items.Add(tab.Caption);
                item.Click += (s, e) => this.ActivateTab(localTab, item);
                tabItems.Add(item);
            }
            
            form.MainMenu.Items.AddRange(tabItems.Cast<ToolStripItem>().ToArray());
            // The first tab is shown at once, so the panels are never empty.
            ActivateTab(tabs.First(), tabItems.First());
        }

        /// <summary>
        /// Highlights the menu entry and swaps the tab's controls into the image and parameter
        /// panels. Only then does it call Activated, so the tab's controls are already in place
        /// when Activated runs.
        /// </summary>
        private void ActivateTab(IImageProcessingTab tab, ToolStripMenuItem item) {
            item.Select();
            form.MainPanel.ReplaceChildren(tab.ImageControl);
            form.ParamsPanel.ReplaceChildren(tab.ParamsControl);
            tab.Activated();
        }
    }
}
