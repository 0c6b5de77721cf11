/*
 * Reports two read-only sizes: the preview frame and the live view.
 */
using System.Drawing;

namespace Mars.inPhoto.Core.UI
{
    public interface IPreviewContainer
    {
        Size PreviewFrameSize { get; }
        Size LiveViewSize { get; }
    }
}
