namespace Mars.inPhoto.Core.UI
{
    /// <summary>
    /// Capture commands that the UI hands to the capture program; IUICommandsHandler adds the
    /// camera commands to it.
    /// </summary>
    public interface ICaptureCommandsHandler
    {
    }
}
