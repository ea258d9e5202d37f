// Stand-in for the Rg.Plugins.Popup package (not served here): the popup stack. A pushed popup
// comes on screen over the main page and gets its Appearing; closing runs its disappearing
// animation to its end, then takes it off screen.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly List<PopupPage> stack = new List<PopupPage>();

        public static IReadOnlyList<PopupPage> PopupStack
        {
            get { return stack; }
        }

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public static async Task PopAsync(bool animate = true)
        {
            PopupPage page = stack[stack.Count - 1];
            if (animate)
            {
                await page.OnDisappearingAnimationBegin();
            }
            stack.Remove(page);
            page.SendDisappearing();
        }
    }
}
