/*
 * Runs one photo through face detection and an image pipeline and, depending on the mode, shows
 * the processing dialog so the user can adjust the result. Each static entry point builds a
 * private instance from a file, a bitmap or the embedded test image, sets Mode, calls ProcessImage
 * and returns Result before disposing the instance. Initialize copies the image, runs the shared
 * face detector and loads saved settings into one parameters object, which the pipeline filters
 * and the dialog tabs all read and change. Result starts as Save, may become FaceNotFound or
 * FrameNotFit, and is replaced by the dialog's outcome when the dialog is shown.
 */
namespace Mars.inPhoto.ImageProcessing
{
  using System;
  using Mars.inPhoto.ImageProcessing.Detection;
  using Mars.inPhoto.ImageProcessing.Processing;
  using Mars.inPhoto.ImageProcessing.Tabs;
  using Mars.inPhoto.ImageProcessing.Tabs.FacePosition;
  using Mars.inPhoto.ImageProcessing.Tabs.ImageCorrection;
  using Mars.inPhoto.ImageProcessing.Tabs.SizeProportions;
  using Mars.inPhoto.ImageProcessing.Properties;
  using System.Drawing;
  using System.IO;

  public class ImageProcessor : IDisposable
  {
    /// <summary>
    /// One detector serves every instance, and its FaceFound and rectangles describe only the last
    /// Execute call, so they are read right after it.
    /// </summary>
    private static readonly FaceDetector faceDetector = new FaceDetector();

    private readonly string fileName;

    public Bitmap OriginalImage { get; private set; }

    public ImageProcessorResult Result { get; private set; }

    public ImageProcessorMode Mode { get; private set; }

    private readonly ImageProcessingParameters parameters = new ImageProcessingParameters();

    private ImageProcessor()
    {
      Result = new ImageProcessorResult { Outcome = ImageProcessingOutcome.Save };
      Mode = ImageProcessorMode.Manual;
    }

    private ImageProcessor(string fileName)
      : this()
    {
      this.fileName = fileName;
      // Initialize copies the pixels into OriginalImage, so the bitmap loaded from the file can be
      // disposed as soon as Initialize returns.
      using (var originalImage = new Bitmap(fileName))
        Initialize(originalImage);
    }

    private ImageProcessor(Image image) : this()
    {
      Initialize(image);
    }

    /// <summary>
    /// Opens the dialog in Configuration mode on the embedded test image; settings are saved only
    /// when the user's outcome is Save.
    /// </summary>
    public static void Configure()
    {
      using (var testImageStream = new MemoryStream(Resources.TestImage))
      using (var image = Image.FromStream(testImageStream))
      using (var processor = new ImageProcessor(image))
      {
        processor.Mode = ImageProcessorMode.Configuration;
        processor.ProcessImage();
      }
    }

    public static ImageProcessorResult ProcessImage(string fileName, ImageProcessorMode mode)
    {
      using (var processor = new ImageProcessor(fileName))
      {
        processor.Mode = mode;
        processor.ProcessImage();
        return processor.Result;
      }
    }

    /// <summary>
    /// In locked mode the dialog is not allowed to overwrite the saved settings.
    /// </summary>
    public static ImageProcessorResult ProcessImage(Bitmap image, ImageProcessorMode mode,
                                                    bool isLockedMode)
    {
      using (var processor = new ImageProcessor(image))
      {
        processor.Mode = mode;
        processor.ProcessImage(!isLockedMode);
        return processor.Result;
      }
    }

    public void Dispose()
    {
      // The source and working images stay: the controls of a tab that was left before the dialog
      // closed outlive it and still draw them.
      OriginalImage.Dispose();
    }

    private void Initialize(Image image)
    {
      OriginalImage = new Bitmap(image);
      parameters.SourceImage = new Bitmap(OriginalImage);

      faceDetector.Execute(OriginalImage);
      if (faceDetector.FaceFound)
      {
        parameters.HeadRectangle = faceDetector.HeadRectangle;
        parameters.Eye1 = faceDetector.Eye1.ToRectangle();
        parameters.Eye2 = faceDetector.Eye2.ToRectangle();
      }
      else
      {
        // If a face is not found, assume that the image already has proper area settings, so it doesn't need processing.
        Result.Outcome = ImageProcessingOutcome.FaceNotFound;
        // With no face found, the whole image counts as the head area.
        parameters.HeadRectangle = new Rectangle(Point.Empty, OriginalImage.Size);
      }

      parameters.LoadSettings();
    }

    /// <summary>
    /// Manual and Configuration always show the dialog. SemiAuto shows it for FaceNotFound or
    /// FrameNotFit, and SemiAutoStrict only for FaceNotFound; any other mode returns false. For
    /// example, SemiAutoStrict with FrameNotFit skips the dialog and keeps the automatic result.
    /// </summary>
    private bool ShouldShowForm()
    {
      bool showForm = false;
      switch (Mode)
      {
        case ImageProcessorMode.Manual:
        case ImageProcessorMode.Configuration:
          showForm = true;
          break;

        case ImageProcessorMode.SemiAuto:
          showForm = Result.Outcome == ImageProcessingOutcome.FaceNotFound ||
                     Result.Outcome == ImageProcessingOutcome.FrameNotFit;
          break;

        case ImageProcessorMode.SemiAutoStrict:
          showForm = Result.Outcome == ImageProcessingOutcome.FaceNotFound;
          break;
      }
      return showForm;
    }

    private void ProcessImage(bool allowOverwriteSettings = true)
    {
      var pipeline = new Pipeline(parameters);
      // Filters are added in this order (correction, size and proportions, then position), and all
      // of them share the same parameters.
      pipeline.AddFilter(new ImageCorrectionFilter());
      pipeline.AddFilter(new SizeProportionsFilter());
      pipeline.AddFilter(new PositionFilter());
      pipeline.Run();

      // The source frame must lie wholly inside the original image bounds. For an 800x600 image, a
      // frame starting at x = -10, or reaching past x = 800, gives FrameNotFit. The check is
      // skipped when no face was found, so that outcome is kept.
      if (Result.Outcome != ImageProcessingOutcome.FaceNotFound &&
          !new Rectangle(Point.Empty, OriginalImage.Size).Contains(parameters.SourceFrame))
      {
        Result.Outcome = ImageProcessingOutcome.FrameNotFit;
      }

      if (ShouldShowForm())
      {
        var modeIsConfiguration = Mode == ImageProcessorMode.Configuration;
        // Configuration mode never lets the dialog overwrite settings; other modes use the
        // caller's choice.
        var presenter = new ImageProcessingFormPresenter(modeIsConfiguration,
                                                         modeIsConfiguration ? false : allowOverwriteSettings);
        presenter.SetAsDefault += (s, e) => parameters.SaveSettings();

        presenter.SetTabs(new IImageProcessingTab[]
                            {
                              new FacePositionTab(parameters),
                              new SizeProportionsTab(parameters),
                              new ImageCorrectionTab(parameters)
                            });

        // The dialog's outcome replaces the one set by detection and the frame check.
        Result.Outcome = presenter.Show();

        if (modeIsConfiguration)
        {
          if (Result.Outcome == ImageProcessingOutcome.Save)
          {
            parameters.SaveSettings();
          }
          // Configuration mode stops here, so Result.Image, DPI and OverwriteDPI are never
          // assigned.
          return;
        }
      }

      // If form is not shown, concider accepting this image as it is
      // and just save it.
      OriginalImage.Dispose();
      Result.Image = parameters.ResultingImage;
      Result.DPI = parameters.DPI;
      // OverwriteDPI is true only for a positive DPI; zero or a negative value leaves it false.
      Result.OverwriteDPI = parameters.DPI > 0;
    }
  }
}
