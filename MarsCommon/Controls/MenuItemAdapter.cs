using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Mars.Common.Controls
{
    /// <summary>
    /// Describes a menu item and its sub-items; GetToolStripItem builds the strip item from it.
    /// </summary>
    public class MenuItemAdapter
    {
        private readonly string text;
        private readonly Image image;
        private readonly EventHandler click;

        public MenuItemAdapter(string text)
            : this(text, null, null)
        {
        }

        public MenuItemAdapter(string text, Image image, EventHandler click)
        {
            this.text = text;
            this.image = image;
            this.click = click;
            Enabled = true;
            Items = new List<MenuItemAdapter>();
        }

        public List<MenuItemAdapter> Items { get; private set; }

        public bool Enabled { get; set; }

        public virtual ToolStripItem GetToolStripItem()
        {
            var item = new ToolStripMenuItem(text, image, click) { Enabled = Enabled };
            item.DropDownItems.AddRange(Items.Select(x => x.GetToolStripItem()).ToArray());
            return item;
        }
    }

    public class MenuItemSeparator : MenuItemAdapter
    {
        public MenuItemSeparator()
            : base(null)
        {
        }

        public override ToolStripItem GetToolStripItem()
        {
            return new ToolStripSeparator();
        }
    }
}
