// Stand-in for the Rg.Plugins.Popup package (not served here): the popup page type the app's
// popups derive from, with the disappearing-animation hook that PopupNavigation runs on close.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        protected internal virtual Task OnDisappearingAnimationBegin()
        {
            return Task.CompletedTask;
        }
    }
}
