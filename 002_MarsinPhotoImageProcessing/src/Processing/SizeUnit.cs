/*
 * Converts image sizes and a hint rectangle between user-facing units (percents, pixels,
 * millimeters, centimeters, inches) and pixels. A caller gets a unit by its stored name through
 * Parse, then calls the abstract operations. Each operation reads and overwrites fields of one
 * shared IImageProcessingParameters object instead of returning a value. The three print units
 * share one implementation that converts through inches using the DPI in the parameters, while
 * Pixels and Percents override each operation. Percents treats the hint values as percentages
 * already and works out the pixel height from the head rectangle.
 */
namespace Mars.inPhoto.ImageProcessing.Processing
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;

	using Mars.Common.Tools;

	/// <summary>
	/// Each subclass is stateless apart from its name, captions and, for print units, a conversion
	/// factor, so one instance per unit is shared.
	/// </summary>
	internal abstract class SizeUnit
	{
		/// <summary>
		/// Parse returns these same instances, so every lookup of a given name yields the same
		/// object.
		/// </summary>
		private static readonly List<SizeUnit> knownUnits = new List<SizeUnit> { new Percents(), new Pixels(), new Millimeters(), new Centimeters(), new Inches() };

		public abstract void CalculateResultSize(IImageProcessingParameters parameters);

		public abstract void CalculateHintsRectangle(IImageProcessingParameters parameters);

		public abstract void ConvertSizeFromPixels(IImageProcessingParameters imageProcessingParameters);

		public abstract void ConvertSizeToPixels(IImageProcessingParameters parameters);

		public abstract void ConvertHintsFromPercents(IImageProcessingParameters parameters);

		public abstract void ConvertHintsToPercents(IImageProcessingParameters parameters);

		public static SizeUnit Parse(string unitName)
		{
			// Matching is case-sensitive ordinal string equality on Name, not on a caption, so
			// "cm" finds nothing; Find returns null when no unit matches.
			return knownUnits.Find(e => e.Name == unitName);
		}

		public override string ToString()
		{
			// For Percents this is an empty string, because its size caption is empty.
			return this.SizeUnitCaption;
		}

		public string Name { get; private set; }

		public string HintsUnitCaption { get; private set; }

		public string SizeUnitCaption { get; private set; }

		protected SizeUnit(string name)
		{
			this.Name = name;
		}

		internal abstract class PrintSizeUnit : SizeUnit
		{
			/// <summary>
			/// 1 for inches, 2.54 for centimeters and 25.4 for millimeters.
			/// </summary>
			private readonly float unitsPerInch;

			protected PrintSizeUnit(string name, float unitsPerInch)
				: base(name)
			{
				this.unitsPerInch = unitsPerInch;
			}

			private int UnitsToPixels(float units, IImageProcessingParameters parameters)
			{
				// Example: 50 mm at 300 DPI gives 50 / 25.4 = 1.9685 in, times 300 = 590.55,
				// rounded to 591 px.
				float inches = units / this.unitsPerInch;
				return (int)Math.Round(inches * parameters.DPI);
			}

			private float PixelsToUnits(float pixels, IImageProcessingParameters parameters)
			{
				// Inverse of UnitsToPixels without rounding: 591 px at 300 DPI gives 1.97 in,
				// times 25.4 = 50.038 mm.
				float inches = pixels / parameters.DPI;
				return inches * this.unitsPerInch;
			}

			public override void CalculateResultSize(IImageProcessingParameters parameters)
			{
				parameters.ResultSizePixels = new Size(this.UnitsToPixels(parameters.ResultImageSize.Width, parameters), this.UnitsToPixels(parameters.ResultImageSize.Height, parameters));
				// Zoom is the hint height in pixels over the head height, e.g. a 10 mm hint at 300
				// DPI is 118 px, and a 236 px head gives 0.5.
				parameters.ImageZoom = (float)this.UnitsToPixels(parameters.HintRectHeight, parameters) / parameters.HeadRectangle.Height;
			}

			public override void CalculateHintsRectangle(IImageProcessingParameters parameters)
			{
				// Hint values and ResultImageSize must be in the same unit; e.g. a 20 mm left edge
				// in a 100 mm wide result gives 20 percent.
				var left = parameters.HintRectLeft / parameters.ResultImageSize.Width * 100;
				var top = parameters.HintRectTop / parameters.ResultImageSize.Height * 100;
				var width = parameters.HintRectWidth / parameters.ResultImageSize.Width * 100;
				var height = parameters.HintRectHeight / parameters.ResultImageSize.Height * 100;
				parameters.HintsRectanglePercents = new RectangleF(left, top, width, height);
			}

			/// <summary>
			/// Inverse of the percent calculation; ResultImageSize must already be in this unit, or
			/// the hint values come out in whatever unit it holds.
			/// </summary>
			public override void ConvertHintsFromPercents(IImageProcessingParameters parameters)
			{
				parameters.HintRectLeft = (parameters.HintsRectanglePercents.Left / 100) * parameters.ResultImageSize.Width;
				parameters.HintRectTop = (parameters.HintsRectanglePercents.Top / 100) * parameters.ResultImageSize.Height;
				parameters.HintRectWidth = (parameters.HintsRectanglePercents.Width / 100) * parameters.ResultImageSize.Width;
				parameters.HintRectHeight = (parameters.HintsRectanglePercents.Height / 100) * parameters.ResultImageSize.Height;
			}

			/// <summary>
			/// Gives the same percentages as CalculateHintsRectangle.
			/// </summary>
			public override void ConvertHintsToPercents(IImageProcessingParameters parameters)
			{
				var left = parameters.HintRectLeft / parameters.ResultImageSize.Width * 100;
				var top = parameters.HintRectTop / parameters.ResultImageSize.Height * 100;
				var width = parameters.HintRectWidth / parameters.ResultImageSize.Width * 100;
				var height = parameters.HintRectHeight / parameters.ResultImageSize.Height * 100;
				parameters.HintsRectanglePercents = new RectangleF(left, top, width, height);
			}

			public override void ConvertSizeFromPixels(IImageProcessingParameters parameters)
			{
				// ResultImageSize must hold pixels on entry and is overwritten with units, so each
				// call converts whatever value is stored again.
				parameters.ResultImageSize = new SizeF(this.PixelsToUnits(parameters.ResultImageSize.Width, parameters), this.PixelsToUnits(parameters.ResultImageSize.Height, parameters));
			}

			public override void ConvertSizeToPixels(IImageProcessingParameters parameters)
			{
				// Results are whole pixels stored back into the SizeF, so a round trip through
				// ConvertSizeFromPixels can shift the unit values slightly.
				parameters.ResultImageSize = new SizeF(this.UnitsToPixels(parameters.ResultImageSize.Width, parameters), this.UnitsToPixels(parameters.ResultImageSize.Height, parameters));
			}
		}

		internal class Inches : PrintSizeUnit
		{
			public Inches()
				: base("Inches", 1f)
			{
				this.HintsUnitCaption = this.SizeUnitCaption = "inches";
			}
		}

		internal class Centimeters : PrintSizeUnit
		{
			/// <summary>
			/// Parse only finds this unit under this exact spelling.
			/// </summary>
			public Centimeters()
				: base("Cantimeters", 2.54f) // the name stored in the settings
			{
				this.HintsUnitCaption = this.SizeUnitCaption = "cm";
			}
		}

		internal class Pixels : SizeUnit
		{
			public Pixels()
				: base("Pixels")
			{
				this.HintsUnitCaption = this.SizeUnitCaption = "pixels";
			}

			public override void CalculateResultSize(IImageProcessingParameters parameters)
			{
				// SizeF.ToSize truncates, so 100.7 becomes 100; after ConvertSizeToPixels the
				// values are already whole.
				parameters.ResultSizePixels = parameters.ResultImageSize.ToSize();
				// Hint height is already in pixels, so zoom is simply the hint height over the
				// head height.
				parameters.ImageZoom = parameters.HintRectHeight / parameters.HeadRectangle.Height;
			}

			public override void CalculateHintsRectangle(IImageProcessingParameters parameters)
			{
				var left = parameters.HintRectLeft / parameters.ResultImageSize.Width * 100;
				var top = parameters.HintRectTop / parameters.ResultImageSize.Height * 100;
				var width = parameters.HintRectWidth / parameters.ResultImageSize.Width * 100;
				var height = parameters.HintRectHeight / parameters.ResultImageSize.Height * 100;
				parameters.HintsRectanglePercents = new RectangleF(left, top, width, height);
			}

			public override void ConvertHintsFromPercents(IImageProcessingParameters parameters)
			{
				parameters.HintRectLeft = (parameters.HintsRectanglePercents.Left / 100) * parameters.ResultImageSize.Width;
				parameters.HintRectTop = (parameters.HintsRectanglePercents.Top / 100) * parameters.ResultImageSize.Height;
				parameters.HintRectWidth = (parameters.HintsRectanglePercents.Width / 100) * parameters.ResultImageSize.Width;
				parameters.HintRectHeight = (parameters.HintsRectanglePercents.Height / 100) * parameters.ResultImageSize.Height;
			}

			public override void ConvertHintsToPercents(IImageProcessingParameters parameters)
			{
				// Pixels are absolute, so the percentages are computed the same way as on entry.
				this.CalculateHintsRectangle(parameters);
			}

			public override void ConvertSizeToPixels(IImageProcessingParameters parameters)
			{
				parameters.ResultImageSize = new SizeF((float)Math.Round(parameters.ResultImageSize.Width), (float)Math.Round(parameters.ResultImageSize.Height));
			}

			/// <summary>
			/// Left empty because the stored size is already in pixels.
			/// </summary>
			public override void ConvertSizeFromPixels(IImageProcessingParameters imageProcessingParameters)
			{
			}
		}

		internal class Percents : SizeUnit
		{
			public Percents()
				: base("Percents")
			{
				this.HintsUnitCaption = "%";
				this.SizeUnitCaption = "";
			}

			public override void CalculateResultSize(IImageProcessingParameters parameters)
			{
				// The hint height is the percentage of the result height that the head should
				// fill. Example: a 300 px head at 25 percent gives 1200 px; with a 3:4 ratio in
				// ResultImageSize the width is 900 px.
				int height = (int)Math.Round(parameters.HeadRectangle.Height / parameters.HintRectHeight * 100);
				float aspectRatio = parameters.ResultImageSize.Width / parameters.ResultImageSize.Height;
				int width = (int)Math.Round(height * aspectRatio);
				parameters.ResultSizePixels = new Size(width, height);
				// No scaling is needed because the output size is derived from the head itself.
				parameters.ImageZoom = 1;
			}

			public override void CalculateHintsRectangle(IImageProcessingParameters parameters)
			{
				// The hint values are already percentages, so they are copied unchanged.
				parameters.HintsRectanglePercents = new RectangleF(parameters.HintRectLeft, parameters.HintRectTop, parameters.HintRectWidth, parameters.HintRectHeight);
			}

			public override void ConvertHintsFromPercents(IImageProcessingParameters parameters)
			{
				parameters.HintRectLeft = parameters.HintsRectanglePercents.Left;
				parameters.HintRectTop = parameters.HintsRectanglePercents.Top;
				parameters.HintRectWidth = parameters.HintsRectanglePercents.Width;
				parameters.HintRectHeight = parameters.HintsRectanglePercents.Height;
			}

			public override void ConvertHintsToPercents(IImageProcessingParameters parameters)
			{
				this.CalculateHintsRectangle(parameters);
			}

			public override void ConvertSizeFromPixels(IImageProcessingParameters parameters)
			{
				// The pixel size is replaced by the result of ResizingUtils.SimplifyRatio, and
				// CalculateResultSize later reads only its width-to-height ratio.
				parameters.ResultImageSize = ResizingUtils.SimplifyRatio(parameters.ResultImageSize.Width, parameters.ResultImageSize.Height);
			}

			public override void ConvertSizeToPixels(IImageProcessingParameters parameters)
			{
				// Takes the pixel size from ResultSizePixels, so CalculateResultSize must have run
				// first for these values to be current.
				parameters.ResultImageSize = new SizeF(parameters.ResultSizePixels.Width, parameters.ResultSizePixels.Height);
			}
		}

		internal class Millimeters : PrintSizeUnit
		{
			public Millimeters()
				: base("Millimeters", 25.4f)
			{
				this.HintsUnitCaption = this.SizeUnitCaption = "mm";
			}
		}
	}
}
