/*
 * Shows a rotated, zoomed region of an image in a WinForms control, and turns mouse, wheel and key
 * input into events instead of changing that region itself. SetFrame stores the image, frame
 * rectangle and rotation and fits the zoom; after that, UpdateFrame, ZoomDisplay and the guideline
 * methods change what is drawn. A drag is routed by where it starts: on one of four guidelines, in
 * the border band used for rotation, or anywhere else to pan; the cursor changes by the same
 * tests. displayZoom and displayOffset map between screen pixels and guideline positions, and
 * every Guideline reads them. SetFrame and SetGuidelines must run before the control paints or
 * sees the mouse, because painting and hit tests use the image and guidelines without null checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.Common.Tools;
using Mars.Common.Tools.ImageProcessing;

namespace Mars.inPhoto.ImageProcessing.Controls
{
    public class ImageControl : Control
    {
        private static readonly Color backColor = Color.White;
        /// <summary>
        /// Pan in screen pixels since the last reset. SetFrame, UpdateFrame and RestoreZoom clear
        /// it, and Guideline.DisplayPosition adds it.
        /// </summary>
        private Point displayOffset = Point.Empty;
        private Image image;
        /// <summary>
        /// Screen pixels per Position unit of a guideline. InitDisplayZoom sets it, ZoomDisplay
        /// divides it, and it is doubled for the length of a guideline drag.
        /// </summary>
        private float displayZoom;

        private Hints hints = new Hints();
        private Guidelines guidelines;

        private MouseDragController guidelineDrag;
        private MouseDragController rotationDrag;
        private MouseDragController imageDrag;

        private Rectangle frame;
        /// <summary>
        /// Degrees, as passed to Matrix.RotateAt in DrawImage.
        /// </summary>
        private float rotation;
        /// <summary>
        /// True between AutoZoom and RestoreZoom. While it is set, DrawImage shows the frame at
        /// twice the size.
        /// </summary>
        private bool inAutoZoom;

        /// <summary>
        /// Width in pixels of the band along every edge where a drag rotates instead of panning.
        /// </summary>
        private const int RotationSensivityBorder = 30;
        private const float AutoZoomScale = 2;

        private IContainer components = null;

        private bool hintsVisible = true;

        public bool HintsVisible
        {
            get { return hintsVisible; }
            set
            {
                hintsVisible = value;
                Refresh();
            }
        }

        private bool guidelinesVisible = true;

        public bool GuidelinesVisible
        {
            get { return guidelinesVisible; }
            set
            {
                guidelinesVisible = value;
                Refresh();
            }
        }

        /// <summary>
        /// Each event starts with an empty handler, so raising it without subscribers never meets a
        /// null delegate.
        /// </summary>
        public event Action<PointF> ImageMove = _ => { };

        private void OnImageMove(Point offset)
        {
            // Converts the screen drag into guideline units: with displayZoom 2, a 10-pixel drag
            // reports 5.
            var arrayOffset = new PointF(offset.X / displayZoom, offset.Y / displayZoom);
            ImageMove(arrayOffset);
        }

        public event Action<int> ZoomChange = _ => { };

        private void OnZoomChange(int offset)
        {
            ZoomChange(offset);
        }

        public event Action<double> Rotate = _ => { };

        private void OnRotate(double angle)
        {
            Rotate(angle);
        }

        public ImageControl()
        {
            // Every drag step calls Refresh, and double buffering keeps those repeated repaints
            // from flickering.
            DoubleBuffered = true;

            InitializeComponent();

            SubscribeToDragEvents();
            SubscribeToKeys();
            SubscribeToMouseWheel();

            ConfigureCursorChanges();
        }

        private void SubscribeToDragEvents()
        {
            // A pan starts anywhere off the guidelines and outside the rotation band. Each step
            // passes the pointer's movement since the previous step to MoveFrame.
            imageDrag = new MouseDragController(this, p => !guidelines.IsMouseOn(p) && !InRotationZone(p),
                                                start =>
                                                {
                                                },
                                                (previous, current) =>
                                                {
                                                    var offset = new Point(current.X - previous.X, current.Y - previous.Y);
                                                    MoveFrame(offset);
                                                },
                                                () =>
                                                {
                                                });

            // BeginMoving has to choose the line before AutoZoom changes the zoom and offset,
            // because IsMouseOn tests each line's display position, and those values shift once
            // the zoom doubles.
            guidelineDrag = new MouseDragController(this, p => guidelines.IsMouseOn(p),
                                            start =>
                                            {
                                                guidelines.BeginMoving(start);
                                                AutoZoom(start);
                                                Refresh();
                                            },
                                            (_, point) =>
                                            {
                                                guidelines.Move(point);
                                                Refresh();
                                            },
                                            () =>
                                            {
                                                guidelines.EndMoving();
                                                RestoreZoom();
                                                Refresh();
                                            });

            // Where the rotation band and a guideline overlap, the guideline wins, because this
            // test excludes guidelines. Each step passes the current point, the previous point and
            // the control's centre to CalculateRotationAngle. The end action is a plain Refresh,
            // so the cross disappears and the hints and guidelines come back.
            rotationDrag = new MouseDragController(this, p => InRotationZone(p) && !guidelines.IsMouseOn(p),
                                                   start =>
                                                   {
                                                   },
                                                   (previous, current) =>
                                                   {
                                                       var angle = ImageProcessingUtils.CalculateRotationAngle(current, previous, DrawingUtils.Center(Size));
                                                       OnRotate(angle);
                                                       Refresh();
                                                   },
                                                   Refresh);
        }

        private void ConfigureCursorChanges()
        {
            // Three cursor rules read the same pointer stream: Hand over a guideline, SizeAll in
            // the rotation band away from a guideline, and Default everywhere else.
            var mouseMove = this.GetMouseMove().Select(e => e.Location);

            var isMouseOnGuideline = mouseMove.Select(p => guidelines.IsMouseOn(p));
            isMouseOnGuideline
                .Where(x => x && !rotationDrag.IsDragging)
                .Subscribe(_ => Cursor = Cursors.Hand);

            var isInRotationZone = mouseMove.Select(InRotationZone);
            // CombineLatest emits only after both streams have a value. During a rotation drag,
            // every move keeps SizeAll even when the pointer leaves the band.
            isInRotationZone
                .CombineLatest(isMouseOnGuideline, (left, right) => left && !right)
                .Where(x => (x && !guidelineDrag.IsDragging && !imageDrag.IsDragging) || rotationDrag.IsDragging)
                .Subscribe(_ => Cursor = Cursors.SizeAll);

            // Both streams come from the same mouse moves, so Zip pairs each move's two results.
            // The default cursor applies only when the point is on neither a guideline nor the
            // rotation band, and no rotation drag runs.
            isMouseOnGuideline.Zip(isInRotationZone, (x, y) => !x && !y)
                              .Where(x => x && !rotationDrag.IsDragging)
                              .Subscribe(x => Cursor = Cursors.Default);
        }

        private void SubscribeToKeys()
        {
            // Keys do nothing while any of the three drags is running.
            var keyDown = this.GetPreviewKeyDown()
                              .Where(e => !guidelineDrag.IsDragging)
                              .Where(e => !imageDrag.IsDragging)
                              .Where(e => !rotationDrag.IsDragging)
                              .Select(e => e.KeyCode);

            var arrowKeys = new[] { Keys.Left, Keys.Up, Keys.Right, Keys.Down }.ToList();
            // Arrow keys pan by 10 screen pixels. Keys.Add and Keys.Subtract are the numeric
            // keypad plus and minus, and they send zoom steps of 1 and -1.
            keyDown.Where(arrowKeys.Contains).Subscribe(MoveImageByKey);

            var zoomKeys = new[] { Keys.Add, Keys.Subtract }.ToList();
            keyDown.Where(zoomKeys.Contains).Subscribe(ZoomImageByKey);
        }

        private void SubscribeToMouseWheel()
        {
            // Delta is 120 per wheel notch, so one notch gives 1 or -1. Integer division turns a
            // partial delta such as 60 into 0.
            MouseWheel += (s, e) => OnZoomChange(e.Delta / 120);
        }

        /// <summary>
        /// Replaces the image and frame, clears the pan and fits the zoom again. It does not
        /// repaint. A null image throws before any state changes.
        /// </summary>
        public void SetFrame(Image image, Rectangle frame, float rotation)
        {
            if (image == null) throw new ArgumentNullException("image");

            this.image = image;
            this.frame = frame;
            this.rotation = rotation;

            ResetOffset();
            InitDisplayZoom();
        }

        /// <summary>
        /// Keeps the image and zoom but takes a new frame and rotation. It clears displayOffset, so
        /// earlier drags and key moves no longer shift the drawing.
        /// </summary>
        public void UpdateFrame(Rectangle frame, float rotation)
        {
            this.frame = frame;
            this.rotation = rotation;

            ResetOffset();

            Refresh();
        }

        /// <summary>
        /// Left, Top, Right and Bottom of relativePositions are percentages of the control's width
        /// or height.
        /// </summary>
        public void SetHints(RectangleF relativePositions)
        {
            hints = new Hints(relativePositions);
            Refresh();
        }

        /// <summary>
        /// guidelinesRect is in the units of Guideline.Position, which displayZoom and
        /// displayOffset map to screen pixels.
        /// </summary>
        public void SetGuidelines(Rectangle guidelinesRect)
        {
            guidelines = new Guidelines(this, guidelinesRect);
            Refresh();
        }

        /// <summary>
        /// dx moves the vertical lines and dy the horizontal ones, both in Position units. No
        /// repaint follows.
        /// </summary>
        public void OffsetGuidelines(double dx, double dy)
        {
            guidelines.Offset(dx, dy);
        }

        /// <summary>
        /// With a 400 by 300 control and displayZoom 2, the centre passed is (100, 75).
        /// </summary>
        public void ZoomGuidelines(double ratio)
        {
            // The frame zooms around its own centre, which is the control's centre; the guidelines
            // are in result pixels, so that centre is taken in them.
            guidelines.Zoom(ratio, DrawingUtils.Scale(new PointF(Width / 2f, Height / 2f), 1 / displayZoom));
        }

        /// <summary>
        /// value divides the zoom: 2 halves it and 0.5 doubles it. Each guideline is then rescaled
        /// by the ratio of the current control size to the size when its Position was last set,
        /// which leaves it unchanged if the control has not been resized since.
        /// </summary>
        public void ZoomDisplay(float value)
        {
            displayZoom /= value;
            guidelines.ApplyRelativePosition();

            Refresh();
        }

        /// <summary>
        /// Rounds each edge on its own, so left 10.4 and right 20.6 give left 10 and width 11.
        /// </summary>
        public Rectangle GetGuidelinesRect()
        {
            return guidelines.GetRectangle();
        }

        #region Display movement

        private void ResetOffset()
        {
            displayOffset = Point.Empty;
        }

        /// <summary>
        /// Takes the larger of the two axis scales: a 400 by 300 control showing a 200 by 100 frame
        /// gets max(3, 2) = 3. A zero frame width or height gives infinity in float division rather
        /// than an exception.
        /// </summary>
        private void InitDisplayZoom()
        {
            displayZoom = Math.Max(Height / (float)frame.Height, Width / (float)frame.Width);
        }

        #endregion

        #region Drawing staff

        /// <summary>
        /// Yellow lines through the control's centre, the pivot that RotateAt uses in DrawImage.
        /// OnPaint draws them only during a rotation drag.
        /// </summary>
        private void DrawCross(Graphics graphics)
        {
            using (var pen = new Pen(Color.Yellow, 1))
            {
                graphics.DrawLine(pen, new Point(0, Height / 2), new Point(Width, Height / 2));
                graphics.DrawLine(pen, new Point(Width / 2, 0), new Point(Width / 2, Height));
            }
        }

        /// <summary>
        /// Only the four arrow keys reach this method. Any other key would pass an empty offset.
        /// </summary>
        private void MoveImageByKey(Keys key)
        {
            var offset = Point.Empty;

            switch (key)
            {
                case Keys.Left:
                    offset = new Point(-10, 0);
                    break;

                case Keys.Right:
                    offset = new Point(10, 0);
                    break;

                case Keys.Up:
                    offset = new Point(0, -10);
                    break;

                case Keys.Down:
                    offset = new Point(0, 10);
                    break;
            }
            MoveFrame(offset);
        }

        /// <summary>
        /// displayOffset is updated first because AcceptOffset reads it through DisplayPosition.
        /// Starting from an empty offset with displayZoom 2, a vertical line at Position 100 and a
        /// 10-pixel move gives DisplayPosition 210 and a new Position of 105. No repaint happens
        /// here.
        /// </summary>
        private void MoveFrame(Point offset)
        {
            displayOffset.Offset(offset);
            guidelines.AcceptOffset();

            OnImageMove(offset);
        }

        private void ZoomImageByKey(Keys key)
        {
            switch (key)
            {
                case Keys.Add:
                    OnZoomChange(1);
                    break;

                case Keys.Subtract:
                    OnZoomChange(-1);
                    break;
            }
        }

        /// <summary>
        /// For width 400, the band covers x below 30 or above 370; the bounds 30 and 370 themselves
        /// fall outside it.
        /// </summary>
        private bool InRotationZone(Point p)
        {
            return p.X < RotationSensivityBorder || p.X > Width - RotationSensivityBorder ||
                   p.Y < RotationSensivityBorder || p.Y > Height - RotationSensivityBorder;
        }

        /// <summary>
        /// Must be paired with RestoreZoom: the zoom doubled here is halved there, and the offset
        /// is cleared there. The offset is overwritten, not added to, so any earlier pan is
        /// discarded. It puts the doubled target on the centre, where the pointer goes.
        /// </summary>
        private void AutoZoom(Point target)
        {
            var center = DrawingUtils.Center(Size);
            displayOffset.X = center.X - (int)(target.X * AutoZoomScale);
            displayOffset.Y = center.Y - (int)(target.Y * AutoZoomScale);

            displayZoom *= AutoZoomScale;
            inAutoZoom = true;

            // move cursor to the center of the control
            Cursor.Position = PointToScreen(center);
        }

        /// <summary>
        /// Clearing inAutoZoom switches DrawImage back to the enlarged source rectangle, which
        /// returns the frame to its normal size.
        /// </summary>
        private void RestoreZoom()
        {
            displayZoom /= AutoZoomScale;
            inAutoZoom = false;

            ResetOffset();
        }

        private void DrawImage(Graphics graphics)
        {
            graphics.Clear(backColor);

            // Matrix methods prepend by default, so each point is first rotated about the
            // control's centre and then shifted by the offset.
            using var transforms = new Matrix();

            // move image; in auto zoom the frame fills the larger fragment, which begins half the
            // control before it, so the image is moved on by that half
            var offset = inAutoZoom ? displayOffset + new Size(DrawingUtils.Center(Size)) : displayOffset;
            transforms.Translate(offset.X, offset.Y);

            // then rotate image
            transforms.RotateAt(rotation, DrawingUtils.Center(Size));

            // Outside auto zoom, both this destination and the source below are scaled by
            // AutoZoomScale, so their ratio matches what it would be with neither scaled. In auto
            // zoom only the destination is enlarged, which doubles the frame on screen.
            var largerFragment = DrawingUtils.Zoom(new Rectangle(Point.Empty, Size), AutoZoomScale);

            // transform rectangle to draw into
            var srcPoint = new[] {
                                     largerFragment.Location,
                                     new Point(largerFragment.Right, largerFragment.Top),
                                     new Point(largerFragment.Left, largerFragment.Bottom)
                                 };
            // The three points become the upper-left, upper-right and lower-left corners of the
            // parallelogram that DrawImage maps imagePart onto, and that is how the rotation
            // reaches the picture.
            transforms.TransformPoints(srcPoint);

            // prepare rectangle to draw from
            var displayZoomScale = inAutoZoom ? 1 : AutoZoomScale;
            var imagePart = DrawingUtils.Zoom(frame, displayZoomScale);

            // draw
            graphics.DrawImage(image, srcPoint, imagePart, GraphicsUnit.Pixel);

            // draw border
            graphics.DrawRectangle(Pens.DarkGray, 0, 0, Width - 1, Height - 1);
        }

        /// <summary>
        /// Layers are painted in order: image, hints, guidelines, cross, so each later layer sits
        /// on top of the earlier ones.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawImage(e.Graphics);

            if (HintsVisible && !guidelineDrag.IsDragging && !rotationDrag.IsDragging)
            {
                hints.Draw(e.Graphics, Size);
            }

            if (GuidelinesVisible && !rotationDrag.IsDragging)
            {
                guidelines.Draw(e.Graphics);
            }

            if (rotationDrag.IsDragging)
            {
                DrawCross(e.Graphics);
            }
        }

        #endregion

        /// <summary>
        /// Taking focus on hover lets the arrow and zoom keys reach the control without a click.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Focus();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Before SetFrame the frame is empty and the zoom cannot be fitted, which is why the image
        /// is checked first. Guidelines keep their share of the control's width or height: a width
        /// change from 400 to 800 turns Position 100 into 200.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (image == null) return;

            InitDisplayZoom();

            if (guidelines != null)
            {
                guidelines.ApplyRelativePosition();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }

        #region Hints

        /// <summary>
        /// Four translucent bands, two vertical and two horizontal. Their pixel rectangles are
        /// recomputed from percentages on every Draw, so they follow the control's size.
        /// </summary>
        private class Hints
        {
            /// <summary>
            /// Hints read Left, Top, Right and Bottom as percentages. With X 25 and Width 50, Right
            /// is 75, so the default bands sit at 25% and 75%.
            /// </summary>
            private static readonly RectangleF defaultPositions = new RectangleF
                {
                    X = 25,
                    Y = 25,
                    Width = 50,
                    Height = 50
                };

            private class Hint
            {
                private readonly float position;
                private readonly int width;
                private readonly Orientation orientation;

                public Hint(float position, int width, Orientation orientation)
                {
                    this.position = position;
                    this.width = width;
                    this.orientation = orientation;
                }

                /// <summary>
                /// With height 300 and position 25, the line sits at 75 and the band runs from y 55
                /// to 95, centred on it. With an odd width, the halving truncates and the extra
                /// pixel falls below or to the right of the line.
                /// </summary>
                public Rectangle GetRectangle(Size bounds)
                {
                    var halfWidth = width / 2;
                    var linePosition = orientation == Orientation.Horizontal ? (int)Math.Round(bounds.Height * position / 100f) - halfWidth
                                                                              : (int)Math.Round(bounds.Width * position / 100f) - halfWidth;

                    return orientation == Orientation.Horizontal ? new Rectangle(0, linePosition, bounds.Width, width)
                                                                         : new Rectangle(linePosition, 0, width, bounds.Height);
                }
            }

            private const int DefaultWidth = 40;
            private readonly Hint[] hints;

            /// <summary>
            /// Alpha 90 out of 255 lets the image show through the bands.
            /// </summary>
            private readonly Brush brush = new SolidBrush(Color.FromArgb(90, 250, 250, 250));

            public Hints()
                : this(defaultPositions)
            {
            }

            /// <summary>
            /// Left and Right become vertical bands, and Top and Bottom become horizontal ones.
            /// </summary>
            public Hints(RectangleF relativePositions)
            {
                hints = new[] {
                                  new Hint(relativePositions.Left, DefaultWidth, Orientation.Vertical),
                                  new Hint(relativePositions.Top, DefaultWidth, Orientation.Horizontal),
                                  new Hint(relativePositions.Right, DefaultWidth, Orientation.Vertical),
                                  new Hint(relativePositions.Bottom, DefaultWidth, Orientation.Horizontal)
                              };
            }

            public void Draw(Graphics graphics, Size bounds)
            {
                graphics.FillRectangles(brush, GetRectangles(bounds));
            }

            private Rectangle[] GetRectangles(Size bounds)
            {
                return hints.Select(x => x.GetRectangle(bounds)).ToArray();
            }
        }

        #endregion

        #region Guidelines

        /// <summary>
        /// Keeps the four lines in the order left, top, right, bottom; Zoom and GetRectangle rely
        /// on those indices. Where two lines cross, BeginMoving takes whichever comes earlier in
        /// that order.
        /// </summary>
        private class Guidelines
        {
            private readonly List<Guideline> lines;
            private Guideline movingLine;

            public Guidelines(ImageControl control, Rectangle rectangle)
            {
                lines = new List<Guideline>
                    {
                        new Guideline(rectangle.Left, Orientation.Vertical, control),
                        new Guideline(rectangle.Top, Orientation.Horizontal, control),
                        new Guideline(rectangle.Right, Orientation.Vertical, control),
                        new Guideline(rectangle.Bottom, Orientation.Horizontal, control),
                    };
            }

            public void Draw(Graphics graphics)
            {
                lines.ForEach(x => x.Draw(graphics));
            }

            public bool IsMouseOn(Point point)
            {
                return lines.Any(x => x.IsMouseOn(point));
            }

            /// <summary>
            /// Call this only where IsMouseOn is true, since First throws when no line matches.
            /// </summary>
            public void BeginMoving(Point start)
            {
                movingLine = lines.First(line => line.IsMouseOn(start));
                movingLine.SetMoving(true);
            }

            /// <summary>
            /// Needs a preceding BeginMoving, because movingLine is null otherwise.
            /// </summary>
            public void EndMoving()
            {
                movingLine.SetMoving(false);
                movingLine = null;
            }

            public void Move(Point target)
            {
                movingLine.Move(target);
            }

            public void AcceptOffset()
            {
                lines.ForEach(x => x.AcceptOffset());
            }

            public void Offset(double dx, double dy)
            {
                lines.ForEach(x => x.Offset(dx, dy));
            }

            /// <summary>
            /// Each Position assignment also recomputes that line's relative position, so a zoom
            /// carries over to later resizes.
            /// </summary>
            public void Zoom(double ratio, PointF center)
            {
                var left = lines[0].Position;
                var top = lines[1].Position;
                var right = lines[2].Position;
                var bottom = lines[3].Position;

                // zooming from center
                var rect = new RectangleF(left, top, right - left, bottom - top);
                rect.Offset(-center.X, -center.Y);

                rect = rect.Scale((float)ratio);
                rect.Offset(center);

                lines[0].Position = rect.Left;
                lines[1].Position = rect.Top;
                lines[2].Position = rect.Right;
                lines[3].Position = rect.Bottom;
            }

            public void ApplyRelativePosition()
            {
                lines.ForEach(x => x.ApplyRelativePosition());
            }

            public Rectangle GetRectangle()
            {
                var left = (int)Math.Round(lines[0].Position);
                var top = (int)Math.Round(lines[1].Position);
                var right = (int)Math.Round(lines[2].Position);
                var bottom = (int)Math.Round(lines[3].Position);

                return new Rectangle(left, top, right - left, bottom - top);
            }
        }

        /// <summary>
        /// One red dashed line. DisplayPosition maps its Position to screen pixels along the line's
        /// axis, using the control's displayZoom and displayOffset.
        /// </summary>
        private class Guideline
        {
            private readonly Orientation orientation;
            private readonly ImageControl control;
            private readonly Pen dashPen;

            private static readonly Color color = Color.Red;

            private const int DefaultWidth = 2;
            /// <summary>
            /// Half-width, in screen pixels, of the zone around the line that counts as a hit.
            /// </summary>
            private const double VirtualDistance = 4;
            /// <summary>
            /// Keeps dragged lines this many pixels inside the control, and also sets the dash gap.
            /// </summary>
            private const int SafetyBorder = 2;

            private float position;

            internal float Position
            {
                get { return position; }
                set
                {
                    position = value;
                    UpdateRelativePosition();
                }
            }

            /// <summary>
            /// Position 100, displayZoom 1.5 and displayOffset.X 20 put a vertical line at 170. The
            /// setter inverts this mapping.
            /// </summary>
            private float DisplayPosition
            {
                get { return Position * control.displayZoom + GetPointValue(control.displayOffset); }
                set { Position = (value - GetPointValue(control.displayOffset)) / control.displayZoom; }
            }

            private float relativePosition;
            private int width = DefaultWidth;

            public Guideline(int position, Orientation orientation, ImageControl control)
            {
                dashPen = new Pen(color, width);

                this.orientation = orientation;
                this.control = control;

                Position = position;
            }

            public void Draw(Graphics graphics)
            {
                // DashPattern lengths are multiples of the pen width, which stays at the
                // constructor's 2. Dashes are therefore 4 pixels long normally and 8 while moving,
                // with 4-pixel gaps.
                float[] dashValues = { width, SafetyBorder };
                dashPen.DashPattern = dashValues;

                var start = orientation == Orientation.Horizontal ? new PointF(0, DisplayPosition) : new PointF(DisplayPosition, 0);
                var end = orientation == Orientation.Horizontal ? new PointF(control.Size.Width, DisplayPosition) : new PointF(DisplayPosition, control.Size.Height);

                graphics.DrawLine(dashPen, start, end);
            }

            /// <summary>
            /// A vertical line at DisplayPosition 100 is hit for X from 96 to 104 inclusive.
            /// </summary>
            public bool IsMouseOn(Point point)
            {
                var left = DisplayPosition - VirtualDistance;
                var right = DisplayPosition + VirtualDistance;
                var value = GetPointValue(point);

                return left <= value && value <= right;
            }

            private int GetPointValue(Point point)
            {
                return orientation == Orientation.Horizontal ? point.Y : point.X;
            }

            public void SetMoving(bool isMoving)
            {
                width = isMoving ? 4 : DefaultWidth;
            }

            /// <summary>
            /// The target is clamped to the control before conversion: with height 300, Y 500
            /// becomes 298 and Y -5 becomes 2.
            /// </summary>
            public void Move(Point target)
            {
                DisplayPosition = orientation == Orientation.Horizontal
                                      ? Math.Min(Math.Max(target.Y, SafetyBorder), control.Height - SafetyBorder)
                                      : Math.Min(Math.Max(target.X, SafetyBorder), control.Width - SafetyBorder);
            }

            public override string ToString()
            {
                return string.Format("{0} ({1}), {2}", DisplayPosition, Position, Enum.GetName(typeof(Orientation), orientation));
            }

            public void AcceptOffset()
            {
                Position = DisplayPosition / control.displayZoom;
            }

            /// <summary>
            /// The offset is added straight to Position, with no scaling by displayZoom.
            /// </summary>
            public void Offset(double dx, double dy)
            {
                var offset = (float)(orientation == Orientation.Horizontal ? dy : dx);
                Position += offset;
            }

            /// <summary>
            /// new Point(control.Size) takes Width as X and Height as Y, so a horizontal line is
            /// divided by the height and a vertical one by the width.
            /// </summary>
            private void UpdateRelativePosition()
            {
                relativePosition = Position / GetPointValue(new Point(control.Size));
            }

            public void ApplyRelativePosition()
            {
                Position = relativePosition * GetPointValue(new Point(control.Size));
            }
        }

        #endregion
    }
}
