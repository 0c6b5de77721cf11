using System;

namespace Mars.inPhoto.ImageProcessing.Processing
{
    /// <summary>
    /// A step of the pipeline: keeps the parameters and tells the pipeline when the result must be
    /// formed again, or when the steps after it must run again.
    /// </summary>
    internal abstract class FilterBase : IFilter
    {
        protected IImageProcessingParameters parameters;

        public event Action ParametersChanged = delegate { };

        public event Action<bool> Restart = delegate { };

        public virtual void Initialize(IImageProcessingParameters parameters)
        {
            this.parameters = parameters;
        }

        public abstract void Run();

        public abstract void Update();

        protected void OnParametersChanged()
        {
            ParametersChanged();
        }

        /// <summary>
        /// full: the later steps Run, else they Update.
        /// </summary>
        protected void OnRestart(bool full)
        {
            Restart(full);
        }
    }
}
