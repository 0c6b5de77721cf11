using System;
using System.Windows.Forms;

namespace Mars.Common.Controls
{
    /// <summary>
    /// A button showing a header line and, below it, a description.
    /// </summary>
    public class CommandLink : Button
    {
        private string headerText = "";
        private string descriptionText = "";

        public string HeaderText
        {
            get { return headerText; }
            set
            {
                headerText = value;
                UpdateText();
            }
        }

        public string DescriptionText
        {
            get { return descriptionText; }
            set
            {
                descriptionText = value;
                UpdateText();
            }
        }

        private void UpdateText()
        {
            Text = string.IsNullOrEmpty(descriptionText) ? headerText : headerText + Environment.NewLine + descriptionText;
        }
    }
}
