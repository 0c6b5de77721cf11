/*
 * Checks three helpers from the common library against fixed numbers. ResizingUtils fits sizes
 * into boxes and reduces ratios, DrawingUtils zooms rectangles and folds angles, and
 * MenuItemAdapter turns a tree of adapters into Windows Forms menu items. Each test builds its own
 * inputs and shares no state.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mars.Common.Controls;
using Mars.Common.Tools;
using Xunit;

namespace MarsinPhoto.Tests
{
    public class CommonTests
    {
        [Fact]
        public void ResizingUtils_FitAndReduce()
        {
            // A size fills in when neither side exceeds the box. 200 x 150 does; 267 is wider than
            // 200.
            Assert.True(ResizingUtils.FillsIn(new Size(200, 150), new Size(200, 200)));
            Assert.False(ResizingUtils.FillsIn(new Size(267, 200), new Size(200, 200)));

            // Scaled by 1.5 to the box height, 100 x 200 becomes 150 x 300 and is centred across:
            // (300 - 150) / 2 = 75.
            Assert.Equal(new Rectangle(75, 0, 150, 300), ResizingUtils.StretchTo(new Size(100, 200), new Size(300, 300)));
            Assert.Equal(new Rectangle(0, 50, 400, 300), ResizingUtils.StretchTo(new Size(4, 3), new Size(400, 400)));

            // Both sides are divided by their greatest common divisor: 413 and 531 share 59, which
            // gives 7 : 9.
            Assert.Equal(new SizeF(4, 3), ResizingUtils.SimplifyRatio(400, 300));
            Assert.Equal(new SizeF(7, 9), ResizingUtils.SimplifyRatio(413, 531));
        }

        [Fact]
        public void DrawingUtils_ZoomAboutTheCentreAndNormalizeAngles()
        {
            // The centre (20, 20) stays where it is while the sides scale. Doubled to 40, the
            // sides start at 0; halved to 10, they start at 15.
            Assert.Equal(new Rectangle(0, 0, 40, 40), DrawingUtils.Zoom(new Rectangle(10, 10, 20, 20), 2));
            Assert.Equal(new Rectangle(15, 15, 10, 10), DrawingUtils.Zoom(new Rectangle(10, 10, 20, 20), 0.5f));

            // Angles fold into the range that ends at 180, and 180 itself is kept. 730 loses two
            // whole turns and becomes 10.
            Assert.Equal(-90, DrawingUtils.NormalizeAngle(270));
            Assert.Equal(90, DrawingUtils.NormalizeAngle(-270));
            Assert.Equal(10, DrawingUtils.NormalizeAngle(730));
            Assert.Equal(180, DrawingUtils.NormalizeAngle(180));
        }

        [Fact]
        public void MenuItemAdapter_BuildsTheItemWithItsSubItems()
        {
            var clicks = 0;
            var menu = new MenuItemAdapter("File");
            menu.Items.Add(new MenuItemAdapter("Set as default", null, (s, e) => clicks++) { Enabled = false });
            menu.Items.Add(new MenuItemSeparator());
            menu.Items.Add(new MenuItemAdapter("Save", null, (s, e) => clicks += 10));

            var item = (ToolStripMenuItem)menu.GetToolStripItem();
            // Only the third child, Save, is clicked, so clicks ends at 10, and the disabled first
            // handler does not run. The separator sits at index 1 with empty text.
            item.DropDownItems[2].PerformClick();

            Assert.Equal("File", item.Text);
            Assert.Equal(new[] { "Set as default", "", "Save" }, item.DropDownItems.Cast<ToolStripItem>().Select(x => x.Text));
            Assert.IsType<ToolStripSeparator>(item.DropDownItems[1]);
            Assert.False(item.DropDownItems[0].Enabled);
            Assert.Equal(10, clicks);
        }
    }
}
