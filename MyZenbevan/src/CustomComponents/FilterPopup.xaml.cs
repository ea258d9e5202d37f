/*
 * Fills three pickers from shared constant lists and, on accept, sends the chosen key and
 * difficulty range as one pipe-joined string through MessagingCenter, then closes; closing any
 * other way sends nothing.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MyZenbevan.Helper;

namespace MyZenbevan.CustomComponents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FilterPopup : PopupPage
	{
		public FilterPopup()
		{
			InitializeComponent();
			Init();
		}

		private void Init()
		{
			foreach (string keySig in Constants.KEY_SIGNATURES)
			{
				keyPkr.Items.Add(keySig);
			}

			foreach (string diff in Constants.DIFFICULTIES)
			{
				minPkr.Items.Add(diff);
				maxPkr.Items.Add(diff);
			}
		}

		private async void OnAccept(object sender, System.EventArgs e)
		{
			// Picker indices match constant indices because Init adds items in list order; pickers
			// left unset fall back to "0", "0" and "10".
			string filter = (keyPkr.SelectedIndex < 0 ? "0" : Constants.KEY_SIGNATURES[keyPkr.SelectedIndex]) + "|" 
				+ (minPkr.SelectedIndex < 0 ? "0" : Constants.DIFFICULTIES[minPkr.SelectedIndex]) + "|" 
				+ (maxPkr.SelectedIndex < 0 ? "10" : Constants.DIFFICULTIES[maxPkr.SelectedIndex]);
			// Subscribers must listen for "Filter" with string sender and string argument types.
			MessagingCenter.Send("", "Filter", filter);
			await PopupNavigation.PopAsync();
		}

		private async void OnClose(object sender, System.EventArgs e)
		{
			await PopupNavigation.PopAsync();
		}
	}
}
