using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.Common.Controls
{
    /// <summary>
    /// A button whose image key follows its state; with AlwaysDropDown a click opens its
    /// ContextMenuStrip under it.
    /// </summary>
    public class SplitButton : Button
    {
        public bool AlwaysDropDown { get; set; }

        public string NormalImage { get; set; }

        public string HoverImage { get; set; }

        public string ClickedImage { get; set; }

        public string FocusedImage { get; set; }

        public string DisabledImage { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (AlwaysDropDown && ContextMenuStrip != null)
            {
                ContextMenuStrip.Show(this, new Point(0, Height));
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            SetImage(HoverImage);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetImage(Focused ? FocusedImage : NormalImage);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            SetImage(ClickedImage);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            SetImage(FocusedImage);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            SetImage(NormalImage);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            SetImage(Enabled ? NormalImage : DisabledImage);
        }

        private void SetImage(string key)
        {
            if (key != null)
            {
                ImageKey = key;
            }
        }
    }
}
