/*
 * Shows a static picture and a panel for choosing the output size in one of three modes: aspect
 * ratio, pixels or print size. The modes are built on first activation. Picking one deactivates
 * the previous mode, activates the new one, shows its control and refreshes the hint rectangle
 * editor. Hint values move between the shared parameters, stored as left, top, width and height,
 * and the editor, which works with centre, width and height.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Mars.Common.Tools;
using Mars.inPhoto.ImageProcessing.Processing;
using System.Linq;

namespace Mars.inPhoto.ImageProcessing.Tabs.SizeProportions
{
    /// <summary>
    /// Вкладка Изменения размера и пропорций
    /// </summary>
    internal class SizeProportionsTab : ImageProcessingTabBase
    {
        private readonly SizeProportionsControls sizeProportionsControls = new SizeProportionsControls();
        private readonly PictureBox pictureBox = new PictureBox
                                             {
                                                 Image = Properties.Resources.SizeNPosition,
                                                 SizeMode = PictureBoxSizeMode.CenterImage
                                             };
        private readonly HintRectControl hintRectControl = new HintRectControl();
        /// <summary>
        /// Null until the first mode is chosen; SizeModeChanged uses this to tell the first switch
        /// from later ones.
        /// </summary>
        private SizeMode currentMode;

        public SizeProportionsTab(IImageProcessingParameters parameters)
            : base(parameters)

        {
            Caption = "Size and Proportions";

            ImageControl = pictureBox;
            ParamsControl = sizeProportionsControls;

            sizeProportionsControls.ModeChanged += SizeModeChanged;

            sizeProportionsControls.SetHintRectControl(hintRectControl);
            hintRectControl.HintRectChanged += (s, e) => HintRectChanged();
            // A change of units reloads the hint values, so the editor shows them with the current
            // mode's precision and unit caption.
            parameters.UnitsChanged += ApplyHintsFromParameters;
        }

        protected override void OnActivated(bool firstTime)
        {
            if (firstTime)
            {
                Initialize();
            }
        }

        private void Initialize()
        {
            var sizeModes = new List<SizeMode>
                                {
                                    new AspectRatioMode(parameters),
                                    new PixelSizeMode(parameters),
                                    new PrintSizeMode(parameters)
                                };
            sizeProportionsControls.InitModes(sizeModes);
            // Prefers the mode whose unit matches the saved ImageSizeUnits setting, otherwise the
            // aspect ratio mode; SingleOrDefault throws if more than one mode reports that unit.
            var defaultMode = sizeModes.SingleOrDefault(x => x.HasUnit(Properties.Settings.Default.ImageSizeUnits)) 
                ?? sizeModes.First();
            sizeProportionsControls.SetMode(defaultMode);
        }

        private void SizeModeChanged(object sender, EventArgs<SizeMode> e)
        {
            var initial = currentMode == null;
            if (!initial) currentMode.Deactivating();

            currentMode = e.Data;
            // Receives false on the first switch and true on later ones.
            currentMode.Activated(!initial);
            sizeProportionsControls.SetParametersControl(currentMode.Control);

            ApplyHintsFromParameters();
        }

        private void ApplyHintsFromParameters()
        {
            var hintParameters = GetHintParams();
            hintRectControl.SetHintRectParams(hintParameters);
            hintRectControl.SetPrecision(currentMode.HintPositionPrecision);
            hintRectControl.SetUnitName(currentMode.Unit.HintsUnitCaption);
        }

        /// <summary>
        /// Returns centre X, centre Y, width and height, the order HintRectChanged reads back.
        /// </summary>
        private float[] GetHintParams()
        {
            var result = new RectangleF(parameters.HintRectLeft, parameters.HintRectTop, parameters.HintRectWidth, parameters.HintRectHeight);
            return new[] 
                {
                    result.Center().X,
                    result.Center().Y,
                    result.Width,
                    result.Height,
                };
        }

        private void HintRectChanged()
        {
            var result = hintRectControl.GetHintRectParams();
            // Turns the centre back into the left or top edge: centre X 25 with width 30 gives
            // left 25 - 15 = 10.
            parameters.HintRectLeft = result[0] - result[2] / 2f;
            parameters.HintRectTop = result[1] - result[3] / 2f;
            parameters.HintRectWidth = result[2];
            parameters.HintRectHeight = result[3];

            // Runs before OnHintRectChanged, so subscribers are notified only after the mode has
            // converted the new hints to percents.
            currentMode.ConvertHintsToPercents();
            parameters.OnHintRectChanged();
        }
    }
}
