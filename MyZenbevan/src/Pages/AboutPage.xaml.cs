/*
 * An About page whose three button handlers each publish the AboutAction message through
 * MessagingCenter, with the action name as the argument, so any response is left to subscribers.
 */
using System;
using Xamarin.Forms;

namespace MyZenbevan.Pages
{
	public partial class AboutPage : ContentPage
	{
		public AboutPage ()
		{
			InitializeComponent ();
            Title = "About";
        }

        void OnClickShare(object sender,EventArgs e)
        {
            // The sender is an empty string, so only subscriptions typed for string senders and
            // string arguments receive it.
            MessagingCenter.Send("", "AboutAction", "Share");
        }

        void OnClickRate(object sender, EventArgs e)
        {
            MessagingCenter.Send("", "AboutAction", "Rate");
        }
        void OnClickFeedback(object sender, EventArgs e)
        {
            MessagingCenter.Send("", "AboutAction", "Feedback");
        }
    }
}
