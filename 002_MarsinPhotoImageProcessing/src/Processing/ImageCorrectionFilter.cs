/*
 * Sharpens the shared working image and then applies gamma and brightness/contrast corrections, in
 * place, through Emgu CV. Run, Update and the ImageCorrectionChanged handler all call Execute.
 * Execute copies parameters.WorkingImage into an Emgu image, applies the three steps to that copy
 * in a fixed order, draws the copy back over the working image and disposes it. The field holding
 * the copy is set only for the length of one Execute call.
 */
namespace Mars.inPhoto.ImageProcessing.Processing;

using System;
using System.Drawing;
using Emgu.CV;
using Emgu.CV.Structure;

class ImageCorrectionFilter : FilterBase
{
    /// <summary>
    /// The weights sum to 1.48 - 8 × 0.06 = 1.0, so flat areas keep their level while differences
    /// from the neighbours are amplified. The anchor (1,1) is the kernel's centre.
    /// </summary>
    private readonly static ConvolutionKernelF kernel = new(new float[,] {
            { -0.06f, -0.06f, -0.06f },
            { -0.06f, 1.48f, -0.06f },
            { -0.06f, -0.06f, -0.06f }
        }, new(1, 1)
    );

    private Image<Bgr, byte> workingImage;

    public override void Initialize(IImageProcessingParameters parameters)
    {
        base.Initialize(parameters);
        // After a correction change, the working image is fully rewritten before OnRestart(false)
        // is called.
        parameters.ImageCorrectionChanged += delegate 
        { 
            Execute();
            OnRestart(false);
        };
    }

    public override void Run()
    {
        Execute();
    }

    public override void Update()
    {
        Execute();
    }


    /// <summary>
    /// The copy must exist before the filters run and must be drawn back before it is disposed, so
    /// these calls cannot be reordered.
    /// </summary>
    private void Execute()
    {
        InitWorkingImage();
        ApplySharpness();
        ApplyGamma();
        ApplyBrightnessAndContrast();
        UpdateDestination();
        DisposeWorkingImage();
    }

    
    private void InitWorkingImage()
    {
        // The working image must be a Bitmap, or this cast throws.
        workingImage = new((Bitmap)parameters.WorkingImage);
    }

    private void DisposeWorkingImage()
    {
        workingImage.Dispose();
        workingImage = null;
    }

    private void UpdateDestination()
    {
        using var gr = Graphics.FromImage(parameters.WorkingImage);
        // The copy was made from this same bitmap, so drawing it at the origin covers it exactly.
        gr.DrawImage(workingImage.Bitmap, Point.Empty);
    }


    #region Filters

    private void ApplySharpness()
    {
        // sharpen
        for (var i = 0; i < parameters.Sharpness; i++)
        {
            // Source and destination are the same image. Each pass sharpens the result of the one
            // before, and a Sharpness of 0 skips the step.
            CvInvoke.cvFilter2D(workingImage, workingImage, kernel.Ptr, kernel.Center);
        }
    }

    private void ApplyGamma()
    {
        // The lookup table is built only when Gamma differs from 1 at all, because a Gamma of
        // exactly 1 would give the identity table.
        if (Math.Abs(parameters.Gamma - 1) > 0)
        {
            var lut = GetLutForGamma();
            using var lutMat = new Matrix<byte>(lut);
            CvInvoke.cvLUT(workingImage, workingImage, lutMat);
        }
    }

    private byte[] GetLutForGamma()
    {
        var lut = new byte[256];
        for (var i = 0; i < 256; i++)
        {
            // With Gamma 2.0 and i = 64, (64/255)^0.5 ≈ 0.501, and 0.501 × 255 + 0.5 ≈ 128.3 gives
            // 128, so gamma above 1 brightens the mid-tones. The added 0.5 rounds to nearest.
            lut[i] =
                (byte)Math.Min(255, 255.0 * Math.Pow(i / 255.0f, 1.0 / parameters.Gamma) + 0.5);
        }
        return lut;
    }

    private void ApplyBrightnessAndContrast()
    {
        // When both values are 0 the step is skipped. Otherwise a Contrast of 0 falls into the
        // else branch of the table builder.
        if(parameters.Brightness != 0 || parameters.Contrast != 0)
        {
            var lut = GetLutForBrightnessAndContrast();
            using var lutMat = new Matrix<byte>(lut);
            CvInvoke.cvLUT(workingImage, workingImage, lutMat);
        }
    }

    private byte[] GetLutForBrightnessAndContrast()
    {
        var lut = new byte[256];
        double factor;
        double offset;

        if (parameters.Contrast > 0)
        {
            // Contrast 50 gives delta 63.5 and factor 255/128 ≈ 1.99, which stretches inputs
            // 63.5..191.5 over 0..255. Contrast 100 gives factor 255.
            double delta = 127 * parameters.Contrast / 100f;
            factor = 255 / (255 - delta * 2);
            offset = factor * (parameters.Brightness - delta);
        }
        else
        {
            // Contrast -50 gives delta 64 and factor 128/255, which maps 0..255 onto 64..192.
            // Contrast -100 makes every pixel 128. Contrast 0 still scales by 256/255.
            double delta = -128 * parameters.Contrast / 100f;
            factor = (256 - delta * 2) / 255;
            offset = factor * parameters.Brightness + delta;
        }

        for (var i = 0; i < 256; i++)
        {
            // Adjust pixel values.
            var result = (int)Math.Round(factor * i + offset);
            // Normalize result by boundaries (black ~ 0, white ~ 255).
            result = Math.Max(0, result);
            result = Math.Min(255, result);
            // Memoize gradation value for further processing.
            lut[i] = (byte)result;
        }
        return lut;
    }

    #endregion
}
