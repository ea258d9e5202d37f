/*
 * Popup listing page labels "1 of N" through "N of N". Picking a row sends its one-based page
 * number through MessagingCenter under the message "Page", then closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyZenbevan.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePickerPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        int pages;  // The number of pages in the music

        List<string> pagesList;

        public PagePickerPopup(int pages)
        {
            InitializeComponent();

            this.pages = pages;

            pagesLV.HeightRequest = 325;

            InitPagesArray();
        }

        void InitPagesArray()
        {
            pagesList = new List<string>();

            for(int i = 0; i < pages; i++)
            {
                // For pages = 3 this yields "1 of 3", "2 of 3" and "3 of 3". Zero or negative
                // pages give an empty list.
                pagesList.Add((i + 1) + " of " + pages);
            }

            pagesLV.ItemsSource = pagesList;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        async void OnPageSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below re-enters this handler with no item, and returning here
            // ends that pass.
            if (((ListView)sender).SelectedItem == null)
            {
                return;
            }

            string page = ((ListView)sender).SelectedItem.ToString();

            // Labels are unique, so IndexOf finds the chosen row: "2 of 3" is index 1 and is sent
            // as 2.
            int num = pagesList.IndexOf(page) + 1;

            ((ListView)sender).SelectedItem = null;

            MessagingCenter.Send<string, int>("", "Page", num);

            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }

        async void OnClose(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }

        protected override Task OnDisappearingAnimationBegin()
        {
            return Content.FadeTo(1, 250, null);
        }
    }
}
