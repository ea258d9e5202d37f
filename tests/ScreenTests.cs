/*
 * Checks navigation, listing, sorting, filtering, piece details, favorites and the music view
 * against the ten pieces in the app's database. ByOpus is the order the all-pieces list shows at
 * first, after sorting by Opus and after cancelling a sort. Filter sets the FilterPopup's three
 * pickers, presses Accept or Cancel and waits for the popup stack to empty. Several tests keep
 * WeakReferences to pages they have left and end with Harness.AssertLetGo, so a page still held by
 * a handler or an image load makes them fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MyZenbevan.CustomClasses;
using MyZenbevan.CustomComponents;
using MyZenbevan.Helper;
using MyZenbevan.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using Xunit;

namespace MyZenbevan.Tests
{
    public class ScreenTests
    {
        static readonly string[] ByOpus = { "River Etude", "Storm Etude", "Ballade of the Grey Shore", "Little Prelude", "Heroic Polonaise", "Sunlit Waltz", "Winter Waltz", "Spring Mazurka", "Evening Nocturne", "Lantern Nocturne" };

        [Fact]
        public void MenuShowsEachEntrysPageAsDetail()
        {
            var app = Harness.Start();
            var main = (FlyoutPage)Application.Current.MainPage;
            var menu = main.Flyout.FindByName<ListView>("menuLV");
            // Select is lazy, so each entry is chosen only as ToArray enumerates below; setting
            // IsPresented first checks that choosing an entry closes the flyout.
            var titles = menu.ItemsSource.Cast<MasterPageItem>().Select(item =>
            {
                main.IsPresented = true;
                menu.SelectedItem = item;
                Assert.False(main.IsPresented);
                Assert.IsType(item.TargetType, app.Screen);
                return app.Screen.Title;
            });
            // The compared titles are those of the detail pages shown, in menu order, not the menu
            // entries' titles.
            Assert.Equal(new[] { "My Zenbevan", "All", "Browse Categories", "About" }, titles.ToArray());
        }

        [Fact]
        public async Task BrowseAllPiecesListsTheCatalogueByOpusAndRefreshes()
        {
            var app = Harness.Start();
            await app.OpenList("Browse All Pieces");

            Assert.Equal(ByOpus, app.Rows);
            // Each row line holds name / opus | key | Df: difficulty | Pg: page count.
            Assert.Contains("- Ballade of the Grey Shore / Op. 23 | G Minor | Df: 8 | Pg: 3", app.Lines);
            var list = app.Find<ListView>("piecesLV");
            // The refresh finishes at once: IsRefreshing is already false right after BeginRefresh
            // and the rows keep their order.
            list.BeginRefresh();
            Assert.False(list.IsRefreshing);
            Assert.Equal(ByOpus, app.Rows);
        }

        [Fact]
        public async Task BrowseByCategoryListsThatCategorysPieces()
        {
            var app = Harness.Start();
            app.Click("Browse By Category");
            // Category rows are Constants.CATEGORIES in the same order, shown without any wait.
            Assert.Equal(Constants.CATEGORIES, app.Rows);

            await app.Select("Nocturne");
            // Selecting a category opens a list titled with it; Nocturne holds two pieces.
            await Harness.Until(() => app.Rows.Count == 2);
            Assert.Equal("Nocturne", app.Screen.Title);
            Assert.Equal(new[] { "Evening Nocturne", "Lantern Nocturne" }, app.Rows);
        }

        [Fact]
        public async Task SortReordersTheList()
        {
            var app = Harness.Start();
            await app.OpenList("Browse All Pieces");
            // Opens the sort sheet from the toolbar, answers it with an option and waits for the
            // exact row order; Cancel must leave the order as it was.
            async Task Sort(string option, params string[] expected)
            {
                app.Toolbar("Sort");
                await app.Answer(option);
                await Harness.Until(() => app.Rows.SequenceEqual(expected));
            }

            await Sort("Difficulty Ascending", "Sunlit Waltz", "Lantern Nocturne", "Little Prelude", "Spring Mazurka", "Evening Nocturne", "Winter Waltz", "River Etude", "Ballade of the Grey Shore", "Storm Etude", "Heroic Polonaise");
            await Sort("Difficulty Descending", "Heroic Polonaise", "Storm Etude", "Ballade of the Grey Shore", "River Etude", "Winter Waltz", "Evening Nocturne", "Spring Mazurka", "Little Prelude", "Lantern Nocturne", "Sunlit Waltz");
            await Sort("Opus", ByOpus);
            await Sort("Cancel", ByOpus);

            // Ten more pieces without an opus share opus and number; List.Sort over more than 16
            // needs a comparer that finds them equal.
            using (var db = new SQLite.SQLiteConnection(Path.Combine(app.Storage, "MyZenbevan", "Library", App.DATABASE_NAME)))
                db.Execute("INSERT INTO Piece (num, name, key_signature, difficulty, category, source, pages) SELECT 0, name, key_signature, difficulty, category, source, pages FROM Piece");
            // A new start on the same storage reads the twenty rows from the changed database
            // file.
            app = Harness.Start(app.Storage);
            await app.OpenList("Browse All Pieces");
            // Each piece and its copy share a difficulty, so they come out side by side.
            await Sort("Difficulty Descending", "Heroic Polonaise", "Heroic Polonaise", "Storm Etude", "Storm Etude", "Ballade of the Grey Shore", "Ballade of the Grey Shore", "River Etude", "River Etude", "Winter Waltz", "Winter Waltz", "Evening Nocturne", "Evening Nocturne", "Spring Mazurka", "Spring Mazurka", "Little Prelude", "Little Prelude", "Lantern Nocturne", "Lantern Nocturne", "Sunlit Waltz", "Sunlit Waltz");
            app.Toolbar("Sort");
            await app.Answer("Opus");
            // After the Opus sort the ten copies come first in no fixed order, so only their set
            // of names is compared, and the originals follow in ByOpus order.
            await Harness.Until(() => app.Rows.Skip(10).SequenceEqual(ByOpus) && app.Rows.Take(10).OrderBy(name => name).SequenceEqual(ByOpus.OrderBy(name => name)));
        }

        /// <summary>
        /// A null key selects Cancel instead of Accept; an empty string or any value not in a list
        /// gives IndexOf -1, which leaves that picker with nothing selected.
        /// </summary>
        static async Task Filter(string key, string min, string max)
        {
            var popup = (FilterPopup)PopupNavigation.PopupStack.Single();
            popup.FindByName<Picker>("keyPkr").SelectedIndex = Constants.KEY_SIGNATURES.IndexOf(key);
            popup.FindByName<Picker>("minPkr").SelectedIndex = Constants.DIFFICULTIES.IndexOf(min);
            popup.FindByName<Picker>("maxPkr").SelectedIndex = Constants.DIFFICULTIES.IndexOf(max);
            ((IButtonController)Harness.Descendants(popup).OfType<Button>().First(b => b.Text == (key == null ? "Cancel" : "Accept"))).SendClicked();
            await Harness.Until(() => PopupNavigation.PopupStack.Count == 0);
        }

        [Fact]
        public async Task FilterNarrowsTheListOnAllPiecesAndInACategory()
        {
            var app = Harness.Start();
            await app.OpenList("Browse All Pieces");
            var leftBehind = new List<WeakReference> { new WeakReference(app.Screen) };

            app.Toolbar("Filter");
            await Filter(null, "5", "8");
            // Cancel leaves both the rows and the title unchanged.
            Assert.Equal(ByOpus, app.Rows);
            app.Toolbar("Filter");
            await Filter("", "5", "8");
            // A range-only filter titles the list "All - 5 To 8" and keeps the rows in ByOpus
            // order.
            await Harness.Until(() => app.Screen.Title == "All - 5 To 8");
            Assert.Equal(new[] { "River Etude", "Ballade of the Grey Shore", "Winter Waltz", "Spring Mazurka", "Evening Nocturne" }, app.Rows);

            app.Toolbar("Filter");
            await Filter("B♭ Major", "", "");
            // A key-only filter titles the list with the key alone.
            await Harness.Until(() => app.Screen.Title == "All - B♭ Major");
            Assert.Equal(new[] { "Spring Mazurka" }, app.Rows);

            app.Menu("Categories");
            await app.Select("Etude");
            await Harness.Until(() => app.Rows.Count == 2);
            // The category page is tracked too, so after going Home both filtered list pages must
            // be collectable.
            leftBehind.Add(new WeakReference(app.Screen));
            app.Toolbar("Filter");
            await Filter("C Minor", "", "");
            await Harness.Until(() => app.Screen.Title == "Etude - C Minor");
            Assert.Equal(new[] { "Storm Etude" }, app.Rows);

            app.Menu("Home");
            await Harness.AssertLetGo(leftBehind.ToArray());
        }

        [Fact]
        public async Task PieceDetailsShowTheFieldsGradientAndDifficulty()
        {
            var app = Harness.Start();
            await app.OpenPiece("Storm Etude");

            // Lines holds each value as its own text: name, opus and number, key, category,
            // difficulty and page count.
            foreach (string field in new[] { "Storm Etude", "Op. 10, No. 12", "C Minor", "Etude", "9", "4" })
                Assert.Contains(field, app.Lines);
            // The page's Background is the gradient's brush; Storm Etude's stops are green, cyan
            // and violet while Sunlit Waltz's first stop is yellow, so the colours follow the
            // piece.
            var stops = ((LinearGradientBrush)app.Screen.Background).GradientStops.Select(s => s.Color);
            Assert.Equal(new[] { GlobalResources.ThemeGreen, GlobalResources.ThemeCyan, GlobalResources.ThemeViolet }.Select(Color.FromHex), stops);
            // The difficulty grid holds a single marker whose column follows the piece: 16 for
            // Storm Etude, 5 for Sunlit Waltz.
            Assert.Equal(16, Grid.GetColumn(app.Find<Grid>("difficultyGrid").Children.Single()));
            Assert.True(app.Find<Button>("downloadBT").IsVisible);

            // Popping the details page off the detail NavigationPage brings back the all-pieces
            // list, so OpenPiece selects from it.
            await ((NavigationPage)((FlyoutPage)Application.Current.MainPage).Detail).PopAsync();
            await app.OpenPiece("Sunlit Waltz");
            Assert.Equal(Color.FromHex(GlobalResources.ThemeYellow), ((LinearGradientBrush)app.Screen.Background).GradientStops[0].Color);
            Assert.Equal(5, Grid.GetColumn(app.Find<Grid>("difficultyGrid").Children.Single()));
        }

        [Fact]
        public async Task FavoriteTogglesAndFavoritesListsExactlyThem()
        {
            var app = Harness.Start();
            await app.OpenPiece("River Etude");
            var favorite = app.Find<Button>("favoriteBT");
            Assert.Equal("Favorite", favorite.Text);

            // Each click flips the text and colour; the third click leaves River Etude favorited,
            // so Favorites must list just that piece.
            app.Click("Favorite");
            Assert.Equal("Unfavorite", favorite.Text);
            Assert.Equal(Color.FromHex(GlobalResources.OrangeColor), favorite.BackgroundColor);
            app.Click("Unfavorite");
            Assert.Equal("Favorite", favorite.Text);
            Assert.Equal(Color.FromHex(GlobalResources.GoldColor), favorite.BackgroundColor);
            app.Click("Favorite");

            app.Menu("Home");
            await app.OpenList("Favorites");
            Assert.Equal(new[] { "River Etude" }, app.Rows);
            // The Favorites list offers no toolbar items, so neither sort nor filter.
            Assert.Empty(app.Screen.ToolbarItems);
        }

        [Fact]
        public async Task MusicViewShowsPagesAndPicksOne()
        {
            var app = Harness.Start();
            await app.OpenPiece("Storm Etude");
            var details = app.Screen;

            app.Click("View sheet music");
            await Harness.Until(() => app.Find<Label>("pageLbl").Text == "1 of 4");
            Assert.IsType<MusicViewPage>(app.Screen);
            Assert.Equal("Storm Etude", app.Find<Label>("titleLbl").Text);
            // A page that isn't downloaded is loaded from the service URL built from the piece's
            // source.
            Assert.Equal(new Uri(Harness.Service + "/pages/etude-10-12/1.jpg"), ((UriImageSource)app.Find<SMImage>("musicPage").Source).Uri);

            var pageLbl = app.Find<Label>("pageLbl");
            ((TapGestureRecognizer)pageLbl.GestureRecognizers.Single()).SendTapped(pageLbl);
            var picker = (PagePickerPopup)PopupNavigation.PopupStack.Single();
            var pages = picker.FindByName<ListView>("pagesLV");
            Assert.Equal(new[] { "1 of 4", "2 of 4", "3 of 4", "4 of 4" }, pages.ItemsSource.Cast<string>());
            pages.SelectedItem = "3 of 4";
            await Harness.Until(() => PopupNavigation.PopupStack.Count == 0);
            Assert.Equal("3 of 4", pageLbl.Text);
            Assert.EndsWith("/3.jpg", ((UriImageSource)app.Find<SMImage>("musicPage").Source).Uri.ToString());

            var exit = app.Find<Image>("exitImg");
            ((TapGestureRecognizer)exit.GestureRecognizers.Single()).SendTapped(exit);
            // Exit returns to the very same details page instance.
            await Harness.Until(() => app.Screen == details);
            // Two more open-and-close rounds must leave both closed music pages collectable, even
            // if their image loads are still running.
            await Harness.AssertLetGo(await ViewAndClose(app), await ViewAndClose(app));
        }

        /// <summary>
        /// Opens the music view, closes it with the exit image and returns only a weak reference,
        /// so the page isn't kept alive here.
        /// </summary>
        static async Task<WeakReference> ViewAndClose(Harness app)
        {
            app.Click("View sheet music");
            await Harness.Until(() => app.Find<Label>("pageLbl")?.Text == "1 of 4");
            var view = new WeakReference(app.Screen);
            var exit = app.Find<Image>("exitImg");
            ((TapGestureRecognizer)exit.GestureRecognizers.Single()).SendTapped(exit);
            await Harness.Until(() => app.Screen is PieceDetailsPage);
            return view;
        }

        [Fact]
        public async Task SwipesAndTapsOnThePageTurnIt()
        {
            var app = Harness.Start();
            await app.OpenPiece("Storm Etude");
            app.Click("View sheet music");
            await Harness.Until(() => app.Find<Label>("pageLbl")?.Text == "1 of 4");
            // Touches go straight to the SMImage's Android renderer, so its own swipe and tap
            // handling is tested rather than a gesture recognizer.
            var renderer = Platform.GetRenderer(app.Find<SMImage>("musicPage"));
            // A down and, 120 ms later, an up at almost the same height; only x changes.
            string Touch(float fromX, float toX)
            {
                renderer.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, fromX, 500, 0));
                renderer.OnTouchEvent(MotionEvent.Obtain(0, 120, MotionEventActions.Up, toX, 510, 0));
                return app.Find<Label>("pageLbl").Text;
            }

            // A right-to-left swipe turns forward and a left-to-right swipe back, stopping at page
            // 1; a five-pixel move counts as a tap, which turns forward and stops at page 4.
            Assert.Equal("2 of 4", Touch(900, 100));
            Assert.EndsWith("/2.jpg", ((UriImageSource)app.Find<SMImage>("musicPage").Source).Uri.ToString());
            Assert.Equal("1 of 4", Touch(100, 900));
            Assert.Equal("1 of 4", Touch(100, 900));
            Assert.Equal(new[] { "2 of 4", "3 of 4", "4 of 4", "4 of 4" }, Enumerable.Range(0, 4).Select(i => Touch(500, 505)));
        }
    }
}
