/*
 * Shows the resulting image alongside sliders for brightness, contrast, gamma and sharpness. Each
 * slider writes its value into the shared parameters and raises ImageCorrectionChanged, which the
 * image correction filter handles. The picture refreshes whenever ResultingImageChanged fires.
 */
namespace Mars.inPhoto.ImageProcessing.Tabs.ImageCorrection;

using System;
using System.Windows.Forms;
using Common.Tools;
using Controls;
using Processing;


class ImageCorrectionTab : ImageProcessingTabBase
{
    private readonly ImageCorrectionControls imageCorrectionControls = new();
    private readonly PictureBox imageControl = new();


    public ImageCorrectionTab(IImageProcessingParameters parameters)
        : base(parameters)
    {
        Caption = "Image Correction";

        ImageControl = imageControl;
        imageControl.SizeMode = PictureBoxSizeMode.Zoom;

        ParamsControl = imageCorrectionControls;

        parameters.ResultingImageChanged += UpdateImage;
    }

    protected override void OnActivated(bool firstTime)
    {
        if (firstTime)
        {
            // The sliders are wired only on first activation, starting from the current parameter
            // values.
            UpdateImage();
            ConfigureTrackers();
        }
    }


    #region Trackers

    private void ConfigureTrackers()
    {
        ConfigureTracker(imageCorrectionControls.BrightnessTracker, -100, 100, parameters.Brightness,
            (v, fv) =>
            {
                parameters.Brightness = v;
                ApplyImageCorrection();
            });

        ConfigureTracker(imageCorrectionControls.ContrastTracker, -100, 100, parameters.Contrast,
            (v, fv) =>
            {
                parameters.Contrast = v;
                ApplyImageCorrection();
            });

        // Gamma is held in tenths, so the range 1..30 means 0.1..3.0, and 10 means 1.0, at which
        // the filter skips gamma.
        ConfigureTracker(imageCorrectionControls.GammaTracker, 1, 30, (int)Math.Round(parameters.Gamma * 10),
            (v, fv) =>
            {
                parameters.Gamma = v / 10f;
                ApplyImageCorrection();
            });

        // The sharpness value is the number of sharpening passes the filter runs.
        ConfigureTracker(imageCorrectionControls.SharpnessTracker, 0, 4, parameters.Sharpness,
            (v, fv) =>
            {
                parameters.Sharpness = v;
                ApplyImageCorrection();
            });
    }

    protected static void ConfigureTracker(TrackerControl tracker, int min, int max, int initialValue, Action<int, double> trackerValueChanged)
    {
        tracker.Minimum = min;
        tracker.Maximum = max;
        // The initial value is set before the handler is attached, so setting it does not raise a
        // correction.
        tracker.Value = initialValue;

        tracker.ValueChanged += (s, e) => trackerValueChanged(tracker.Value, tracker.FractionValue);
    }

    #endregion

    private void UpdateImage()
    {
        imageControl.Image = parameters.ResultingImage;
    }

    private void ApplyImageCorrection()
    {
        parameters.OnImageCorrectionChanged();
    }
}
