/*
 * Holds the shared settings and image state that the processing filters read and write, and acts
 * as their notification hub. The properties are plain auto-properties, so assigning one raises
 * nothing; whoever changes a value must call the matching On* method to fire its event for
 * subscribed filters. LoadSettings and SaveSettings copy zoom, size units, output size,
 * resolution, the hint rectangle and the correction values between this object and the application
 * settings store, and SaveSettings also persists the store.
 */
using System;
using System.Drawing;

namespace Mars.inPhoto.ImageProcessing.Processing
{
    internal class ImageProcessingParameters : IImageProcessingParameters
    {
        /// <summary>
        /// Each event starts with an empty handler, so its On* raiser can fire it even when no
        /// filter has subscribed.
        /// </summary>
        public event Action ResultSizeChanged = delegate { };

        public void OnResultSizeChanged()
        {
            ResultSizeChanged();
        }

        public event Action HintRectChanged = delegate { };

        public void OnHintRectChanged()
        {
            HintRectChanged();
        }

        public event Action CenterChanged = delegate { };

        public void OnCenterChanged()
        {
            CenterChanged();
        }

        public event Action ZoomChanged = delegate { };

        public void OnZoomChanged()
        {
            ZoomChanged();
        }

        public event Action RotationAngleChanged = delegate { };

        public void OnRotationAngleChanged()
        {
            RotationAngleChanged();
        }

        /// <summary>
        /// Unlike the other events, this one carries the DPI value from before the change, so
        /// handlers can compare it with the current DPI property.
        /// </summary>
        public event Action<float> DPIChanged = delegate { };

        public void OnDPIChanged(float previousDPI)
        {
            DPIChanged(previousDPI);
        }

        public event Action UnitsChanged = delegate { };

        public void OnUnitsChanged()
        {
            UnitsChanged();
        }

        public event Action ImageCorrectionChanged = delegate { };

        public void OnImageCorrectionChanged()
        {
            ImageCorrectionChanged();
        }

        public event Action ResultingImageChanged = delegate { };

        public void OnResultingImageChanged()
        {
            ResultingImageChanged();
        }

        public event Action HeadRectangleChanged = delegate { };

        public void OnHeadRectangleChanged()
        {
            HeadRectangleChanged();
        }

        public Rectangle HeadRectangle { get; set; }

        public RectangleF Eye1 { get; set; }

        public RectangleF Eye2 { get; set; }

        public Image SourceImage { get; set; }

        public Image WorkingImage { get; private set; }

        /// <summary>
        /// Copies SourceImage into a new bitmap, so edits to WorkingImage leave the source
        /// untouched, and disposes the one it replaces. SourceImage must be set first.
        /// </summary>
        public void InitWorkingImage()
        {
            // The null-conditional call means the first call, which has no earlier working image,
            // disposes nothing.
            WorkingImage?.Dispose();
            WorkingImage = new Bitmap(SourceImage);
        }


        public Image ResultingImage { get; set; }

        public Size ResultSizePixels { get; set; }

        public double FrameCenterX { get; set; }

        public double FrameCenterY { get; set; }

        public double ImageZoom { get; set; }

        public SizeUnit ImageSizeUnits { get; set; }

        public SizeF ResultImageSize { get; set; }

        public int DPI { get; set; }

        public float HintRectTop { get; set; }

        public float HintRectLeft { get; set; }

        public float HintRectWidth { get; set; }

        public float HintRectHeight { get; set; }

        /// <summary>
        /// PositionFilter reads these values as percentages of ResultSizePixels, dividing each by
        /// 100. LoadSettings fills the separate HintRect fields, not this rectangle.
        /// </summary>
        public RectangleF HintsRectanglePercents { get; set; }

        public float RotationAngle { get; set; }

        /// <summary>
        /// This is the region of the working image, in source pixels, that PositionFilter computes
        /// from the frame center, the zoom and the output size.
        /// </summary>
        public Rectangle SourceFrame { get; set; }

        public int Brightness { get; set; }

        public int Contrast { get; set; }

        public double Gamma { get; set; }

        public int Sharpness { get; set; }

        /// <summary>
        /// Values are assigned straight to the properties, so no change event fires; subscribers
        /// see the loaded values only when an On* method is called afterwards.
        /// </summary>
        internal void LoadSettings()
        {
            ImageZoom = Properties.Settings.Default.ImageZoom;
            // Units are stored by name and parsed back here, mirroring SaveSettings, which writes
            // ImageSizeUnits.Name.
            ImageSizeUnits = SizeUnit.Parse(Properties.Settings.Default.ImageSizeUnits);
            ResultImageSize = Properties.Settings.Default.ResultImageSize;
            DPI = Properties.Settings.Default.ImageResolution;

            HintRectLeft = Properties.Settings.Default.HintRectLeft;
            HintRectTop = Properties.Settings.Default.HintRectTop;
            HintRectWidth = Properties.Settings.Default.HintRectWidth;
            HintRectHeight = Properties.Settings.Default.HintRectHeight;

            Brightness = Properties.Settings.Default.Brightness;
            Contrast = Properties.Settings.Default.Contrast;
            Gamma = Properties.Settings.Default.Gamma;
            Sharpness = Properties.Settings.Default.Sharpness;
        }

        internal void SaveSettings()
        {
            // Zoom is rounded to three decimals before it is stored; for example, 1.23456 is saved
            // as 1.235.
            Properties.Settings.Default.ImageZoom = System.Math.Round(ImageZoom, 3);
            Properties.Settings.Default.ImageSizeUnits = ImageSizeUnits.Name;
            Properties.Settings.Default.ResultImageSize = ResultImageSize;
            Properties.Settings.Default.ImageResolution = DPI;

            Properties.Settings.Default.HintRectLeft = HintRectLeft;
            Properties.Settings.Default.HintRectTop = HintRectTop;
            Properties.Settings.Default.HintRectWidth = HintRectWidth;
            Properties.Settings.Default.HintRectHeight = HintRectHeight;

            Properties.Settings.Default.Brightness = Brightness;
            Properties.Settings.Default.Contrast = Contrast;
            Properties.Settings.Default.Gamma = Gamma;
            Properties.Settings.Default.Sharpness = Sharpness;

            // This persists the whole settings store; without it, the assignments above stay only
            // in memory.
            Properties.Settings.Default.Save();
        }
    }
}
