/*
 * Lets the user place the frame around the head. The source frame is shown in an image control
 * sized to the result's aspect ratio, with face guidelines, frame hints, a navigator and sliders
 * for zoom, centre and rotation. Mouse drags, wheel zoom, rotations and slider moves all change
 * ImageZoom, FrameCenterX/Y or RotationAngle and raise the matching change event. The sliders
 * follow those events except while the slider itself is the cause. ApplyFacePosition converts the
 * guideline rectangle back into source pixels, stores it as HeadRectangle, and reruns first-time
 * activation.
 */
namespace Mars.inPhoto.ImageProcessing.Tabs.FacePosition;

using System;
using System.Drawing;
using System.Windows.Forms;
using Common.Tools;
using Controls;
using Processing;
using Properties;

class FacePositionTab : ImageProcessingTabBase
{
    /// <summary>
    /// The zoom is multiplied or divided by this for each wheel step.
    /// </summary>
    private const double ZoomRatio = 1.2;
    /// <summary>
    /// These bounds apply to the source frame size divided by the zoom, and a zoom outside them is
    /// ignored.
    /// </summary>
    private const int MaxImageSize = 32767;
    private const int MinImageSize = 30;
    /// <summary>
    /// The centre may move up to 0.75 of the frame size beyond the frame's middle. For a width of
    /// 1000, X ranges from -250 to 1250.
    /// </summary>
    private const float MoveRestrictionRatio = 0.75f;

    private readonly FacePositionControls facePositionControls = new();
    private readonly Panel imageControlContainer = new();
    private readonly ImageControl imageControl = new();


    public FacePositionTab(IImageProcessingParameters parameters)
        : base(parameters)
    {
        Caption = Resources.FacePosition;

        imageControlContainer.BorderStyle = BorderStyle.None;
        imageControlContainer.Controls.Add(imageControl);

        ImageControl = imageControlContainer;
        ParamsControl = facePositionControls;


        // unsubscription not needed

        facePositionControls.ShowFaceGuidelinesClick += delegate 
            { imageControl.GuidelinesVisible = facePositionControls.ShowFaceGuidelines; };

        facePositionControls.ShowFrameHintsClick += delegate 
            { imageControl.HintsVisible = facePositionControls.ShowFrameHints; };

        facePositionControls.ApplyFacePositionClick += delegate { ApplyFacePosition(); };

        parameters.HintRectChanged += PlaceAgain;
        parameters.ResultSizeChanged += PlaceAgain;
        parameters.ResultingImageChanged += ResultingImageChanged;

        imageControl.ImageMove += ImageMove;
        imageControl.ZoomChange += ZoomChange;
        imageControl.Rotate += Rotate;
    }


    /// <summary>
    /// A new resulting image refreshes the frame, refits the control to the result's aspect ratio
    /// and updates the navigator.
    /// </summary>
    private void ResultingImageChanged()
    {
        imageControl.UpdateFrame(parameters.SourceFrame, parameters.RotationAngle);
        ApplyAspectRatio();

        facePositionControls.Navigator.UpdateImage(parameters.SourceFrame, parameters.RotationAngle);
    }

    private void ImageMove(PointF offset)
    {
        // The offset arrives in result pixels. It is divided by the zoom and negated so the image
        // follows the mouse, then rotated back into source axes. At zoom 2 and angle 0, a drag of
        // (10,0) moves FrameCenterX by -5.
        var imgOffset = DrawingUtils.Scale(offset, -1 / parameters.ImageZoom);
        imgOffset = ImageProcessingUtils.Rotate(imgOffset, -parameters.RotationAngle);

        parameters.FrameCenterX += imgOffset.X;
        parameters.FrameCenterY += imgOffset.Y;

        parameters.OnCenterChanged();
    }

    private void ZoomChange(int offset)
    {
        // offset is a direction of update: 1 to zoom in, -1 to zoom out, not actual value of zoom.
        // Calculate new zoom.
        var zoomOffset = offset > 0 ? offset * ZoomRatio : -1 / (offset * ZoomRatio);
        var newZoom = parameters.ImageZoom*zoomOffset;
        ZoomImage(newZoom);
    }

    private void ZoomImage(double zoom)
    {
        var newImageHeight = (int)(parameters.SourceFrame.Height / zoom);
        var newImageWidth = (int)(parameters.SourceFrame.Width / zoom);
        //Zoom cannot be so that the picture becomes too large or too small
        if (newImageHeight < MinImageSize || newImageHeight > MaxImageSize ||
            newImageWidth < MinImageSize || newImageWidth > MaxImageSize)
        {
            return;
        }
            
        // The guidelines are scaled by the new-to-old zoom ratio, which is 1.2 for one step in.
        // The zoom is stored before the event is raised so that handlers read the new value.
        var offsetCorrection = zoom / parameters.ImageZoom;
        imageControl.ZoomGuidelines(offsetCorrection);
        // Update values.
        parameters.ImageZoom=zoom;
        parameters.OnZoomChanged();
    }

    private void Rotate(double angle)
    {
        parameters.RotationAngle = (float)DrawingUtils.NormalizeAngle(parameters.RotationAngle + angle);
        parameters.OnRotationAngleChanged();
    }


    #region Trackers Binding

    /// <summary>
    /// These limits are read once, when the trackers are configured.
    /// </summary>
    private int MaxCenterX => (int)(parameters.SourceFrame.Width / 2f + parameters.SourceFrame.Width * MoveRestrictionRatio);
    private int MinCenterX => (int)(parameters.SourceFrame.Width / 2f - parameters.SourceFrame.Width * MoveRestrictionRatio);

    private int MaxCenterY => (int)(parameters.SourceFrame.Height / 2f + parameters.SourceFrame.Height * MoveRestrictionRatio);
    private int MinCenterY => (int)(parameters.SourceFrame.Height / 2f - parameters.SourceFrame.Height * MoveRestrictionRatio);


    /// <summary>
    /// Each slider gets a range, an action that applies its value, a subscription to the matching
    /// parameter event, and a refresh that copies the parameter back into the slider.
    /// </summary>
    private void ConfigureTrackers()
    {
        // zoom percents
        ConfigureTracker(
            facePositionControls.ZoomTracker,
            1,
            200,
            (v, fv) =>
            {
                // convert to real zoom from percents
                var zoom = v / 100f;
                // The slider range 1..200 maps to zoom 0.01..2.0. ZoomImage can still reject the
                // value against the size limits.
                ZoomImage(zoom);
            },
            handler => parameters.ZoomChanged += handler,
            () =>
            {
                facePositionControls.ZoomTracker.Value = (int)Math.Round(parameters.ImageZoom * 100);
            }
            );

        // center x
        ConfigureTracker(
            facePositionControls.CenterXTracker,
            MinCenterX,
            MaxCenterX,
            (v, fv) => MoveCenterTo(v, parameters.FrameCenterY),
            handler => parameters.CenterChanged += handler,
            () =>
            {
                facePositionControls.CenterXTracker.Value = (int)Math.Round(parameters.FrameCenterX);
            }
            );
        // center y
        ConfigureTracker(
            facePositionControls.CenterYTracker,
            MinCenterY,
            MaxCenterY,
            (v, fv) => MoveCenterTo(parameters.FrameCenterX, v),
            handler => parameters.CenterChanged += handler,
            () =>
            {
                facePositionControls.CenterYTracker.Value = (int)Math.Round(parameters.FrameCenterY);
            }
            );
        // rotation angle
        ConfigureTracker(
            facePositionControls.RotationTracker,
            -180,
            180,
            (v, fv) =>
            {
                // The slider gives an absolute angle while Rotate adds to the current one, so the
                // difference is passed. From 10 to 25 rotates by 15.
                var angle = (v - parameters.RotationAngle);
                
                Rotate(angle);
            },
            handler => parameters.RotationAngleChanged += handler,
            () =>
            {
                facePositionControls.RotationTracker.Value = (int)Math.Round(parameters.RotationAngle);
            }
            );
    }

    /// <summary>
    /// The change of the centre, in source pixels, is taken as the offset in result pixels that a
    /// drag would give, so the same path as a mouse drag is used and the guidelines move with it.
    /// </summary>
    private void MoveCenterTo(double x, double y)
    {
        var shift = new PointF((float)(parameters.FrameCenterX - x), (float)(parameters.FrameCenterY - y));
        // The centre shift is scaled by the zoom and rotated by the angle. ImageMove then undoes
        // both and negates the result, so the centre ends exactly at (x, y).
        var offset = ImageProcessingUtils.Rotate(DrawingUtils.Scale(shift, parameters.ImageZoom), parameters.RotationAngle);
        imageControl.OffsetGuidelines(offset.X, offset.Y);
        ImageMove(offset);
    }

    private static void ConfigureTracker(
        TrackerControl tracker,
        int min,
        int max,
        Action<int, double> trackerValueChanged,
        Action<Action> subscribeToTrackingValue,
        Action trackingValueChanged)
    {
        tracker.Minimum = min;
        tracker.Maximum = max;

        // Each tracker captures its own flag.
        var trackChanges = true;

        tracker.ValueChanged += delegate 
        { 
            // While this slider's action runs, its own refresh is suppressed so the parameter
            // change does not write back into it. The X and Y sliders share CenterChanged, so
            // moving one still refreshes the other.
            trackChanges = false;
            trackerValueChanged(tracker.Value, tracker.FractionValue);
            trackChanges = true;
        };

        subscribeToTrackingValue(delegate
        {
            // changes are ignored if caused by tracker
            if (trackChanges)
            {
                trackingValueChanged();
            }
        });

        // This initial refresh brings the slider in line with the current parameters.
        trackingValueChanged();
    }

    #endregion


    #region Displaying

    protected override void OnActivated(bool firstTime)
    {
        // Loading happens only once, unless ApplyFacePosition forces it by passing true.
        if (firstTime)
        {
            ApplyAspectRatio();
            ApplyHintsPosition();
            LoadImage();
        }
    }

    private void LoadImage()
    {
        // The finally block restores the cursor even if loading throws.
        Cursor.Current = Cursors.WaitCursor;
        try
        {
            ShowImage();
            ConfigureTrackers();
            InitializeGuidelines();
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    private void ShowImage()
    {
        imageControl.SetFrame(parameters.WorkingImage, parameters.SourceFrame, parameters.RotationAngle);

        facePositionControls.Navigator.InitImage(parameters.SourceFrame, parameters.RotationAngle, parameters.SourceImage);
    }

    private void InitializeGuidelines()
    {
        // Scale
        var rect = DrawingUtils.Scale(parameters.HeadRectangle, parameters.ImageZoom);
        
        // Adjust value by offset left and top picture cells.
        var pt = DrawingUtils.Scale(new Point(-parameters.SourceFrame.X, -parameters.SourceFrame.Y), parameters.ImageZoom);
        rect.Offset(pt);

        imageControl.SetGuidelines(rect);
        // ImageControl maps the source frame onto itself, while the guidelines and moves are in
        // result pixels: the frame times the zoom.
        imageControl.ZoomDisplay((float)parameters.ImageZoom);
    }

    /// <summary>
    /// A new size, DPI or head frame places the frame around the head again, after the steps have
    /// run: the hints, the display and the guidelines follow it.
    /// </summary>
    private void PlaceAgain()
    {
        ApplyHintsPosition();
        ShowImage();
        InitializeGuidelines();
    }

    private void ApplyAspectRatio()
    {
        // Calculate size image.
        var size = parameters.ResultSizePixels;

        // preserve aspect sizer size
        var sizerRect = ResizingUtils.StretchTo(size, imageControlContainer.Size);

        // Size and location are set only when the bounds actually differ.
        if (imageControl.Bounds != sizerRect)
        {
            imageControl.Size = sizerRect.Size;
            imageControl.Location = sizerRect.Location;
        }
    }

    private void ApplyHintsPosition()
    {
        imageControl.SetHints(parameters.HintsRectanglePercents);
    }

    #endregion

    private void ApplyFacePosition()
    {
        // This inverts the InitializeGuidelines mapping: (400,300) at zoom 2 becomes (200,150),
        // and adding the frame origin (100,50) gives (300,200).
        var rect = DrawingUtils.Scale(imageControl.GetGuidelinesRect(), 1 / parameters.ImageZoom);
        rect.Offset(parameters.SourceFrame.Location);

        parameters.HeadRectangle = rect;
        parameters.OnHeadRectangleChanged();
        
        OnActivated(true);
    }
}
