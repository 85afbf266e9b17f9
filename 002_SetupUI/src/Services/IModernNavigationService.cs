/*
 * Navigation by page key, as ModernNavigationService implements it.
 */
namespace SetupUI.Services
{
    public interface IModernNavigationService
    {
        void NavigateTo(string pageKey);
    }
}
