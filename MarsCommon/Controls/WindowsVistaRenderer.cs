using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Mars.Common.Controls
{
    /// <summary>
    /// Paints menu strips, their drop-downs and items in the colours of ColorTable.
    /// </summary>
    public class WindowsVistaRenderer : ToolStripRenderer
    {
        public WindowsVistaRenderer()
        {
            ColorTable = new ProfessionalColorTable();
        }

        public ProfessionalColorTable ColorTable { get; set; }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
            {
                using var brush = new SolidBrush(ColorTable.ToolStripDropDownBackground);
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
            }
            else
            {
                FillGradient(e.Graphics, e.AffectedBounds, ColorTable.MenuStripGradientBegin, ColorTable.MenuStripGradientEnd);
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
            {
                using var pen = new Pen(ColorTable.MenuBorder);
                e.Graphics.DrawRectangle(pen, 0, 0, e.ToolStrip.Width - 1, e.ToolStrip.Height - 1);
            }
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (!e.Item.Selected && !e.Item.Pressed)
            {
                return;
            }
            var bounds = new Rectangle(1, 0, e.Item.Width - 3, e.Item.Height - 1);
            FillGradient(e.Graphics, bounds, ColorTable.MenuItemSelectedGradientBegin, ColorTable.MenuItemSelectedGradientEnd);
            using var pen = new Pen(ColorTable.MenuItemBorder);
            e.Graphics.DrawRectangle(pen, bounds);
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            using var pen = new Pen(ColorTable.SeparatorDark);
            var y = e.Item.Height / 2;
            e.Graphics.DrawLine(pen, 4, y, e.Item.Width - 4, y);
        }

        private static void FillGradient(Graphics graphics, Rectangle bounds, Color begin, Color end)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            using var brush = new LinearGradientBrush(bounds, begin, end, LinearGradientMode.Vertical);
            graphics.FillRectangle(brush, bounds);
        }
    }

    /// <summary>
    /// Light blue strip, blue highlighted items.
    /// </summary>
    public class BlueColorTable : ProfessionalColorTable
    {
        public override Color MenuStripGradientBegin => Color.FromArgb(250, 252, 255);

        public override Color MenuStripGradientEnd => Color.FromArgb(214, 228, 245);

        public override Color MenuItemSelectedGradientBegin => Color.FromArgb(232, 242, 254);

        public override Color MenuItemSelectedGradientEnd => Color.FromArgb(196, 221, 250);

        public override Color MenuItemBorder => Color.FromArgb(125, 162, 206);

        public override Color MenuBorder => Color.FromArgb(151, 170, 196);

        public override Color ToolStripDropDownBackground => Color.FromArgb(250, 252, 255);

        public override Color SeparatorDark => Color.FromArgb(197, 210, 228);
    }
}
