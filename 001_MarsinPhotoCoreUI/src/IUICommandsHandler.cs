/*
 * Extends ICaptureCommandsHandler with settings toggling, AeAf updating and an enabled flag.
 */
namespace Mars.inPhoto.Core.UI
{
    public interface IUICommandsHandler : ICaptureCommandsHandler
    {
        void ToggleCameraSettings();
        void UpdateAeAf();

        bool IsUpdateAeAfEnabled { get; }
    }
}
