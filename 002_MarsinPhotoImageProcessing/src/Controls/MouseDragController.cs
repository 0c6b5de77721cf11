/*
 * Turns left-button mouse events on a control into drag callbacks. A left press that canStart
 * accepts calls started, each later move calls dragging with the previous and current point, and
 * the next left release ends the drag, clears IsDragging and calls completed. Each accepted press
 * opens its own move subscription, which TakeUntil ends at the release.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reactive.Linq;

namespace Mars.inPhoto.ImageProcessing.Controls
{
    using Mars.Common.Tools;

    public class MouseDragController
    {
        public bool IsDragging { get; set; }

        readonly IObservable<Point> mouseMove;
        readonly IObservable<Point> mouseUp;
        readonly IObservable<Point> mouseDown;

        readonly Action<Point> started;
        readonly Action<Point, Point> dragging;
        readonly Action completed;

        public MouseDragController(Control control, Func<Point, bool> canStart, Action<Point> started, Action<Point, Point> dragging, Action completed)
        {
            this.started = started;
            this.dragging = dragging;
            this.completed = completed;

            mouseMove = control.GetMouseMove().Select(e => e.Location);
            mouseUp = control.GetMouseUp().Where(e => e.Button == MouseButtons.Left).Select(e => e.Location);
            mouseDown = control.GetMouseDown().Where(e => e.Button == MouseButtons.Left).Select(e => e.Location);

            mouseDown.Where(canStart).Subscribe(DragStarted);
        }

        void DragStarted(Point start)
        {
            this.started(start);

            IsDragging = true;
            var previous = start;

            // previous is captured once per drag, so the first call gets (start, first move) and
            // each later call gets the point of the call before.
            mouseMove.TakeUntil(mouseUp).Subscribe(current =>
            {
                dragging(previous, current);

                previous = current;
            }, () => { IsDragging = false; completed(); });
        }
    }
}
