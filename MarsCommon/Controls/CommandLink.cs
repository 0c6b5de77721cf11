using System.Drawing;
using System.Windows.Forms;

namespace Mars.Common.Controls
{
    /// <summary>
    /// A button showing a header line and, below it, a description in a smaller font.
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
                Invalidate();
            }
        }

        public string DescriptionText
        {
            get { return descriptionText; }
            set
            {
                descriptionText = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var bounds = new Rectangle(8, 4, Width - 12, Height - 8);
            var flags = TextFormatFlags.Left | TextFormatFlags.EndEllipsis;
            if (string.IsNullOrEmpty(descriptionText))
            {
                TextRenderer.DrawText(e.Graphics, headerText, Font, bounds, ForeColor, flags | TextFormatFlags.VerticalCenter);
                return;
            }
            TextRenderer.DrawText(e.Graphics, headerText, Font, bounds, ForeColor, flags);
            using var descriptionFont = new Font(Font.FontFamily, Font.Size * 0.75f);
            bounds.Y += Font.Height;
            TextRenderer.DrawText(e.Graphics, descriptionText, descriptionFont, bounds, ForeColor, flags | TextFormatFlags.WordBreak);
        }
    }
}
