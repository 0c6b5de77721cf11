using System.Windows.Forms;
using Mars.inPhoto.ImageProcessing.Processing;

namespace Mars.inPhoto.ImageProcessing.Tabs
{
    /// <summary>
    /// A tab of the dialog working on the shared parameters; it learns whether it is activated for
    /// the first time.
    /// </summary>
    internal abstract class ImageProcessingTabBase : IImageProcessingTab
    {
        protected readonly IImageProcessingParameters parameters;
        private bool wasActivated;

        protected ImageProcessingTabBase(IImageProcessingParameters parameters)
        {
            this.parameters = parameters;
        }

        public string Caption { get; protected set; }

        public Control ImageControl { get; protected set; }

        public Control ParamsControl { get; protected set; }

        public void Activated()
        {
            var firstTime = !wasActivated;
            wasActivated = true;
            OnActivated(firstTime);
        }

        protected abstract void OnActivated(bool firstTime);
    }
}
