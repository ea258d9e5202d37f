/*
 * Shows details for one piece, identified by its id. The constructor hides the content and sets
 * the favorite button. OnAppearing then loads the piece, colors the gradient by mode, marks the
 * difficulty, binds the piece to the view and hides the download button if the piece is stored
 * locally, and only then reveals the content. The buttons open the sheet music modally, download
 * the piece source or toggle the favorite.
 */
using MyZenbevan.Data;
using MyZenbevan.Model;
using System;
using Xamarin.Forms;

namespace MyZenbevan.Pages
{
    public partial class PieceDetailsPage : ContentPage
    {
        /// <summary>
        /// Kept apart from piece because the constructor and the favorite handlers need the id
        /// before the piece has loaded.
        /// </summary>
        private int piece_id;

        private Piece piece;

        public PieceDetailsPage(int piece_id)
        {
            InitializeComponent();
            content.IsVisible = false;
            this.piece_id = piece_id;
            UpdateFavorite();
        }

        protected override async void OnAppearing()
        {
            // piece_id must exist in the database; otherwise GetPieceAsync resolves to null, and
            // the next line reads its name.
            piece = await App.Database.GetPieceAsync(piece_id);
            this.Title = piece.name;

            // Stored keys end in "M" for major and "m" for minor (e.g. "C#-m"). Major keys get the
            // warm gradient and minor keys the cool one. OnAppearing runs again after the music
            // view closes, so the steps and the marker of the last run are cleared first.
            xfgGradient.Steps.Clear();
            if (piece.key_signature.EndsWith("M"))
            {
                xfgGradient.AddStep(Color.FromHex(GlobalResources.ThemeYellow), 0);
                xfgGradient.AddStep(Color.FromHex(GlobalResources.ThemeOrange), 0.5);
                xfgGradient.AddStep(Color.FromHex(GlobalResources.ThemeRed), 1);
            }
            else
            {
                xfgGradient.AddStep(Color.FromHex(GlobalResources.ThemeGreen), 0);
                xfgGradient.AddStep(Color.FromHex(GlobalResources.ThemeCyan), 0.5);
                xfgGradient.AddStep(Color.FromHex(GlobalResources.ThemeViolet), 1);
            }

            // Maps difficulty to a grid column: 3.5 gives 5, 4.5 gives 7 and 10 gives 18. The int
            // cast truncates, so 4.2 gives column 6.
            int difficultyPosition = (int)((piece.difficulty - 1) * 2);

            difficultyGrid.Children.Clear();
            difficultyGrid.Children.Add(new BoxView { Color = Xamarin.Forms.Color.Blue, HeightRequest = 20 }, difficultyPosition, 0);

            this.BindingContext = piece;
            if (App.storage.PieceExists(piece))
            {
                downloadBT.IsVisible = false;
            }
            content.IsVisible = true;
        }

        private async void OnClickViewSheetMusic(object sender, EventArgs e)
        {
            Page page = new MusicViewPage(piece_id);
            await Navigation.PushModalAsync(page);
        }

        private async void OnClickDownload(object sender, EventArgs e)
        {
            IStorage storage = DependencyService.Get<IStorage>();
            Button button = (Button)sender;
            // The button stays disabled during the download so a second tap cannot start a
            // parallel one.
            button.IsEnabled = false;
            var success = await storage.DownloadPiece(piece.source);
            // DownloadPiece reports failure with the string "error"; the button is then re-enabled
            // for another try.
            if (success == "error")
            {
                button.IsEnabled = true;
                await DisplayAlert("Error", "No internet connection.", "Ok");
                return;
            }
            button.IsVisible = false;
            await DisplayAlert("Success", "Download complete!", "Ok");
        }

        private void OnClickFavorite(object sender, EventArgs e)
        {
            // ToggleFavorite waits for its insert or delete, so UpdateFavorite reads the new
            // state.
            App.database.ToggleFavorite(piece_id);
            UpdateFavorite();
        }

        private void UpdateFavorite()
        {
            if (App.database.IsFavorite(piece_id))
            {
                favoriteBT.Text = "Unfavorite";
                favoriteBT.BackgroundColor = Color.FromHex(GlobalResources.OrangeColor);
            }
            else
            {
                favoriteBT.Text = "Favorite";
                favoriteBT.BackgroundColor = Color.FromHex(GlobalResources.GoldColor);
            }
        }
    }
}
