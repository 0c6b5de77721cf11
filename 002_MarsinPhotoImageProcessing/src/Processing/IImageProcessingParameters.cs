/*
 * Describes the shared state of one image-processing session: source, working and resulting
 * images, output size, frame center, zoom, rotation, colour correction and the hint rectangle.
 * Each change event is paired with an On method of the same name, so a caller that changes a
 * property calls that method to notify subscribers, as the size tab does after writing the four
 * hint values. The hint rectangle is held both as four separate floats and as a rectangle in
 * percents.
 */
using System.Drawing;

namespace Mars.inPhoto.ImageProcessing.Processing
{
    /// <summary>
    /// Параметры обработки изображения
    /// </summary>
    internal interface IImageProcessingParameters
    {
        event System.Action ResultSizeChanged;
        void OnResultSizeChanged();

        event System.Action HintRectChanged;
        void OnHintRectChanged();

        event System.Action CenterChanged;
        void OnCenterChanged();

        event System.Action ZoomChanged;
        void OnZoomChanged();

        event System.Action RotationAngleChanged;
        void OnRotationAngleChanged();

        /// <summary>
        /// Unlike the other events, this one passes a float, the DPI before the change, which
        /// OnDPIChanged receives; DPI itself is an int.
        /// </summary>
        event System.Action<float> DPIChanged;
        void OnDPIChanged(float previousDPI);

        event System.Action UnitsChanged;
        void OnUnitsChanged();

        event System.Action ImageCorrectionChanged;
        void OnImageCorrectionChanged();

        event System.Action ResultingImageChanged;
        void OnResultingImageChanged();

        event System.Action HeadRectangleChanged;
        void OnHeadRectangleChanged();

        Rectangle HeadRectangle { get; set; }

        Image SourceImage { get; }
        Image WorkingImage { get; }
        void InitWorkingImage();
        Image ResultingImage { get; set; }

        Size ResultSizePixels { get; set; }

        double FrameCenterX { get; set; }
        double FrameCenterY { get; set; }

        double ImageZoom { get; set; }

        int Brightness { get; set; }
        int Contrast { get; set; }
        double Gamma { get; set; }
        int Sharpness { get; set; }

        SizeUnit ImageSizeUnits { get; set; }
        SizeF ResultImageSize { get; set; }
        int DPI { get; set; }

        float HintRectTop { get; set; }
        float HintRectLeft { get; set; }
        float HintRectWidth { get; set; }
        float HintRectHeight { get; set; }
        RectangleF HintsRectanglePercents { get; set; }

        float RotationAngle { get; set; }

        Rectangle SourceFrame { get; set; }
    }
}
