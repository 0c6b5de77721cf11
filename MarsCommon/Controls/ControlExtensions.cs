using System.Windows.Forms;

namespace Mars.Common.Controls
{
    public static class ControlExtensions
    {
        /// <summary>
        /// The control becomes the only child of the parent, filling it; the children taken out are
        /// kept, not disposed.
        /// </summary>
        public static void ReplaceChildren(this Control parent, Control child)
        {
            parent.Controls.Clear();
            child.Dock = DockStyle.Fill;
            parent.Controls.Add(child);
        }
    }
}
