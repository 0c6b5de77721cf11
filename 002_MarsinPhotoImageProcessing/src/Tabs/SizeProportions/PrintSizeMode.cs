/*
 * Runs the print-size mode, where the result size is set in millimeters or inches at a forced DPI.
 * Its control's size, unit and resolution events write to the shared parameters and then raise
 * their notices. The parameters' resulting-image event sends the pixel size back to the control.
 */
using System.Collections.Generic;
using System.Linq;
using Mars.inPhoto.ImageProcessing.Processing;
using Mars.inPhoto.ImageProcessing.Properties;

namespace Mars.inPhoto.ImageProcessing.Tabs.SizeProportions
{
	internal class PrintSizeMode : SizeMode
	{
		public PrintSizeMode(IImageProcessingParameters parameters) : base(parameters)
		{
			Caption = "Use print size, force DPI value";
			// Uses the unit named in the saved settings if there is one, else the first listed
			// (millimeters).
			Unit = units.SingleOrDefault(x => x.Name == Settings.Default.ImageSizeUnits) ?? units.First();
			ImageSizePrecision = 3;
			HintPositionPrecision = 3;
		}

		public override bool HasUnit(string unitName)
		{
			return units.Exists(x => x.Name == unitName);
		}

		protected override IImageSizeControl CreateControl()
		{
			var imageSizeControl = new PrintImageSizeControl();
			imageSizeControl.SetPrecision(ImageSizePrecision);
			imageSizeControl.ImageSizeChanged += (s, e) =>
			{
				parameters.ResultImageSize = imageSizeControl.ImageSize;
				parameters.OnResultSizeChanged();
			};
			imageSizeControl.SetUnits(units);
			imageSizeControl.Unit = Unit;
			imageSizeControl.UnitChanged += (s, e) =>
			{
				// Deactivating zeroes DPI, so it is saved first and restored before Activated;
				// Activated then keeps it instead of taking the control's resolution.
				var dpi = parameters.DPI;
				Deactivating();
				Unit = imageSizeControl.Unit;
				parameters.DPI = dpi;
				Activated(suppressRefresh: true);
				parameters.OnUnitsChanged();
				parameters.OnResultSizeChanged();
			};
			imageSizeControl.SetResolutions(resolutions);
			imageSizeControl.Resolution = parameters.DPI;
			imageSizeControl.ResolutionChanged += (s, e) =>
			{
				var dpi = parameters.DPI;
				parameters.DPI = imageSizeControl.Resolution;
				// Passes the old value so listeners can convert from it.
				parameters.OnDPIChanged(dpi);
				parameters.OnResultSizeChanged();
			};
			imageSizeControl.SetSizeInPixels(parameters.ResultSizePixels);
			parameters.ResultingImageChanged += () => imageSizeControl.SetSizeInPixels(parameters.ResultSizePixels);
			return imageSizeControl;
		}

		public override void Activated(bool suppressRefresh)
		{
			// Coming back from another mode, whose Deactivating left no DPI, print size takes the
			// resolution its control shows.
			if (parameters.DPI == 0) parameters.DPI = ((PrintImageSizeControl)Control).Resolution;
			base.Activated(suppressRefresh);
		}

		public override void Deactivating()
		{
			base.Deactivating();
			parameters.DPI = 0;
		}

		private static readonly List<SizeUnit> units = new List<SizeUnit> { new SizeUnit.Millimeters(), new SizeUnit.Inches() };
		/// <summary>
		/// Resolutions offered in the control's list.
		/// </summary>
		private readonly int[] resolutions = { 96, 100, 150, 180, 300, 600 };
	}
}
