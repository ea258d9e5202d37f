/*
 * Shows a music piece one page image at a time, loading the piece record by id each time the page
 * appears. Each image path is a directory prefix, then the 1-based page number, then ".jpg". The
 * prefix is the local storage path when the piece is stored there, and the piece's source
 * otherwise. Buttons, gesture messages and page-number messages all change currentPage, then
 * refresh the image source and the page label together.
 */
using MyZenbevan.CustomComponents;
using MyZenbevan.Helper;
using MyZenbevan.Model;
using MyZenbevan.Pages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyZenbevan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MusicViewPage : ContentPage
    {
        /// <summary>
        /// Loaded in OnAppearing; its page count bounds NextPage and feeds the label and picker
        /// popup.
        /// </summary>
        private Piece piece;
        /// <summary>
        /// 1-based page number; NextPage and PreviousPage step it only within 1 to piece.pages.
        /// </summary>
        private int currentPage = 1;
        private int id;
        /// <summary>
        /// Path prefix for page images; with prefix P and page 3 the image source becomes P3.jpg.
        /// </summary>
        private string dir;

        public MusicViewPage(int id)
        {
            InitializeComponent();
            this.id = id;
            BindingContext = musicPage;
            InitTapGestures();

            // Both subscriptions are made as this page, so any code publishing "Gesture" or "Page"
            // with a string sender turns it, and MessagingCenter lets the page go once it is closed.
            MessagingCenter.Subscribe<string, string>(this, "Gesture", (sender, arg) =>
             {
                 if (arg == "Forward")
                 {
                     NextPage();
                 }
                 else if (arg == "Back")
                 {
                     PreviousPage();
                 }
                 else if (arg == "Tap")
                 {
                     NextPage();
                 }
             });

            // Sets the page straight to the number sent and rebuilds the image path from it.
            MessagingCenter.Subscribe<string, int>(this, "Page", (sender, arg) =>
             {
                 currentPage = arg;
                 musicPage.Source = dir + currentPage + ".jpg";
                 UpdatePageNumber();
             });
        }

        private void InitTapGestures()
        {
            var pagesLblTapped = new TapGestureRecognizer();
            pagesLblTapped.Tapped += async (s, e) =>
            {
                // The popup is given the total page count so it can offer the range of pages.
                var popup = new PagePickerPopup(piece.pages);
                await Navigation.PushPopupAsync(popup);
            };

            pageLbl.GestureRecognizers.Add(pagesLblTapped);

            var exitImgTapped = new TapGestureRecognizer();
            exitImgTapped.Tapped += async (s, e) =>
            {
                await Navigation.PopModalAsync();
            };

            exitImg.GestureRecognizers.Add(exitImgTapped);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited before the code below, since every following line reads piece.
            piece = await App.Database.GetPieceAsync(id);

            titleLbl.Text = piece.name;
            
            // A stored copy is preferred, and only in that case is the activity indicator removed
            // from the layout.
            if (App.storage.PieceExists(piece))
            {
                dir = App.storage.GetPiecePath(piece);
                musicPageSL.Children.Remove(activityIndicator);
            }
            else
            {
                dir = piece.source;
            }

            musicPage.Source = dir + currentPage + ".jpg";
            UpdatePageNumber();
        }

        private void UpdatePageNumber()
        {
            // For page 2 of a 5-page piece this gives "2 of 5".
            pageLbl.Text = currentPage + " of " + piece.pages;
        }

        private void OnPreviousPage(object sender, EventArgs e)
        {
            PreviousPage();
        }

        private void OnNextPage(object sender, EventArgs e)
        {
            NextPage();
        }

        private void PreviousPage()
        {
            // Stops at the first page, so going back on page 1 changes nothing.
            if (currentPage > 1)
            {
                currentPage--;
                musicPage.Source = dir + currentPage + ".jpg";
                UpdatePageNumber();
            }
        }

        private void NextPage()
        {
            // Stops at the last page, so a forward gesture or tap on the final page does nothing.
            if (currentPage < piece.pages)
            {
                currentPage++;
                musicPage.Source = dir + currentPage + ".jpg";
                UpdatePageNumber();
            }
        }
    }
}
