/*
 * Shows a list of pieces and keeps it in the pieces field, which loading, filtering and sorting
 * all replace or reorder. The list loads on first appearance from the database: all pieces, one
 * category, or the favorites. It reloads whenever a "Filter" message arrives whose argument splits
 * on '|' into three fields. Sorting reorders the same list in place and binds it again. Tapping a
 * row opens that piece's details, and a row's download icon fetches its file through the platform
 * storage service.
 */
using MyZenbevan.Helper;
using MyZenbevan.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XFGloss;
using MyZenbevan.Data;
using MyZenbevan.CustomComponents;
using Zenbevan.Helper;

namespace MyZenbevan.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListOfPiecesPage : ContentPage {
        /// <summary>
        /// Null for the parameterless constructor; the value "Favorites" switches to the favorites
        /// list and turns off filtering.
        /// </summary>
        string category;
        /// <summary>
        /// Null until the first load or filter result.
        /// </summary>
        List<Piece> pieces;

        #region Constructors

        public ListOfPiecesPage()
        {
            InitializeComponent();

            this.Title = "All";
            MessagingCenter.Subscribe<string, string>(this, "Filter", async (sender, arg) => {
                var args = arg.Split('|');
                // The message must carry at least three '|'-separated fields, the last two
                // parseable as floats, or this handler throws.
                pieces = await App.Database.GetFilteredPiecesAsync(args[0], float.Parse(args[1]), float.Parse(args[2]));

                piecesLV.ItemsSource = pieces;

                // The bounds are compared as raw text, so "0|0|10" titles the page "All" while
                // "X|2|5" gives "All - X | 2 To 5".
                if (args[1] == "0" && args[2] == "10")
                    this.Title = "All" + (args[0] == "0" ? "" : " - " + args[0]);
                else
                    this.Title = "All - " + (args[0] == "0" ? "" : args[0] + " | ") + args[1] + " To " + args[2];
            });
        }

        public ListOfPiecesPage(string category)
        {
            InitializeComponent();

            this.Title = category;
            this.category = category;

            if (category == "Favorites") {
                // Drops the page's toolbar items, and no Filter subscription is made for
                // favorites.
                ToolbarItems.Clear();
            }
            else {
                // Every instance subscribes as itself, so one filter message updates every open list
                // page, and MessagingCenter lets a page go once nothing else holds it.
                MessagingCenter.Subscribe<string, string>(this, "Filter", async (sender, arg) => {
                    var args = arg.Split('|');
                    pieces= await App.Database.GetFilteredPiecesAsync(args[0], float.Parse(args[1]), float.Parse(args[2]), this.category);

                    piecesLV.ItemsSource = pieces;

                    if (args[1] == "0" && args[2] == "10")
                        this.Title = this.category + (args[0] == "0" ? "" : " - " + args[0]);
                    else
                        Title = this.category + " - " + (args[0] == "0" ? "" : args[0] + " | ") + args[1] + " To " + args[2];
                });
            }
        }

        #endregion

        #region Event Handlers

        protected override async void OnAppearing()
        {
            // Loads only when nothing is held yet, so coming back from a details page keeps the
            // current filter and sort order.
            if (pieces == null || pieces.Count < 1) {
                if (category != null && category.Length > 0 && category != "Favorites")
                    pieces = await App.Database.GetPiecesAsync(category);
                else if (category != null && category.Length > 0 && category == "Favorites")
                    pieces = App.Database.GetFavorites();
                else
                    pieces = await App.Database.GetAllPiecesAsync();

                piecesLV.ItemsSource = pieces;
            }
        }

        async void OnPieceSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null; returning here stops
            // a second navigation.
            if (((ListView)sender).SelectedItem == null)
                return;

            var id = ((Piece)e.SelectedItem).id;
            ((ListView)sender).SelectedItem = null;

            var detailsPage = new PieceDetailsPage(id);
            await Navigation.PushAsync(detailsPage);
        }

        async void Download(object sender, EventArgs args)
        {
            var storage = DependencyService.Get<IStorage>();
            var dloadImage = (DownloadImage)sender;

            // Hidden during the download so it can't be tapped twice, and shown again if the
            // result is "error".
            dloadImage.IsVisible = false;

            var result = await storage.DownloadPiece(dloadImage.FileSource);

            if (result == "error") {
                dloadImage.IsVisible = true;

                await DisplayAlert("Error", "No internet connection.", "Ok");

                return;
            }

            dloadImage.Source = "downloaded.png";
            dloadImage.IsVisible = true;
            // Once downloaded, the icon no longer starts a download.
            dloadImage.GestureRecognizers.Clear();
        }

        void OnRefresh(object sender, System.EventArgs e)
        {
            var lv = (ListView)sender;

            // Rebinds the current list and ends the spinner; no database query is made.
            lv.ItemsSource = lv.ItemsSource;

            lv.IsRefreshing = false;
        }

        async void OnSortClicked(object sender, System.EventArgs e)
        {
            // Cancel matches no case, leaving the list as it was.
            string s = await DisplayActionSheet("Options", "Cancel", null, "Opus", "Difficulty Ascending", "Difficulty Descending");

            switch (s) {
                case "Opus":
                    pieces.Sort(new OpusComparer());
                    // Binding an empty array first makes the following assignment a real change,
                    // so the reordered list is redrawn.
                    piecesLV.ItemsSource = new Piece[0];
                    piecesLV.ItemsSource = pieces;
                    break;
                case "Difficulty Ascending":
                    pieces.Sort(new DifficultyComparer(1));
                    piecesLV.ItemsSource = new Piece[0];
                    piecesLV.ItemsSource = pieces;
                    break;
                case "Difficulty Descending":
                    pieces.Sort(new DifficultyComparer(-1));
                    piecesLV.ItemsSource = new Piece[0];
                    piecesLV.ItemsSource = pieces;
                    break;
            }
        }

        async void OnFilterClicked(object sender, System.EventArgs e)
        {
            var popup = new FilterPopup();
            await Navigation.PushPopupAsync(popup);
        }

        #endregion
    }
}
