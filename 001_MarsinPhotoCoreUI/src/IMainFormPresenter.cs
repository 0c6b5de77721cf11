/*
 * Contract for handing an IMainForm instance to a presenter.
 */
namespace Mars.inPhoto.Core.UI
{
    public interface IMainFormPresenter
    {
        void SetMainForm(IMainForm form);
    }
}
