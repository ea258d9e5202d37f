/*
 * Home page whose three tap handlers each replace the detail pane of the shared
 * App.masterDetailPage with a new NavigationPage rooted at a pieces list or category page.
 */
using System;
using Xamarin.Forms;

namespace MyZenbevan.Pages
{
    public partial class HomePage : ContentPage
    {
        public HomePage () { 
            InitializeComponent ();

            Title = "My Zenbevan";
        }

        void OnClickFavorites (object sender, EventArgs e)
        {
            // Assigning Detail swaps in a fresh navigation stack instead of pushing, so back
            // navigation won't return here.
            App.masterDetailPage.Detail = new NavigationPage (new ListOfPiecesPage ("Favorites"));
        }

        void OnClickBrowseAllPieces (object sender, EventArgs e)
        {
            App.masterDetailPage.Detail = new NavigationPage (new ListOfPiecesPage ());
        }

        void OnClickBrowseByCategory (object sender, EventArgs e)
        {
            App.masterDetailPage.Detail = new NavigationPage (new CategoriesPage ());
        }
    }
}
