using System;
using System.Reactive.Linq;
using System.Windows.Forms;

namespace Mars.Common.Tools
{
    /// <summary>
    /// A control's events as Rx streams of their arguments.
    /// </summary>
    public static class ControlObservableExtensions
    {
        public static IObservable<MouseEventArgs> GetMouseMove(this Control control)
        {
            return Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(h => control.MouseMove += h, h => control.MouseMove -= h)
                             .Select(e => e.EventArgs);
        }

        public static IObservable<MouseEventArgs> GetMouseDown(this Control control)
        {
            return Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(h => control.MouseDown += h, h => control.MouseDown -= h)
                             .Select(e => e.EventArgs);
        }

        public static IObservable<MouseEventArgs> GetMouseUp(this Control control)
        {
            return Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(h => control.MouseUp += h, h => control.MouseUp -= h)
                             .Select(e => e.EventArgs);
        }

        public static IObservable<PreviewKeyDownEventArgs> GetPreviewKeyDown(this Control control)
        {
            return Observable.FromEventPattern<PreviewKeyDownEventHandler, PreviewKeyDownEventArgs>(h => control.PreviewKeyDown += h, h => control.PreviewKeyDown -= h)
                             .Select(e => e.EventArgs);
        }
    }
}
