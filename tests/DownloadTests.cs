/*
 * Exercises downloading a piece's pages and the service data calls against the local web service
 * that Harness starts or stops. Icon finds the download image inside one rendered list row by the
 * bound piece's name, and Tap fires that view's tap recognizer as a touch would. The service lives
 * in a static field of Harness, so each test first sets the state it needs with StartService or
 * StopService, and the assembly disables test parallelization, so one test's service state can't
 * change under another. Downloaded pages are checked as files under the harness storage folder, in
 * MyZenbevan/pages.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MyZenbevan.CustomComponents;
using Xamarin.Forms;
using Xunit;

namespace MyZenbevan.Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// Reads the ListView's templated cells rather than its ItemsSource, so the returned
        /// DownloadImage is the one actually built for that row; Single throws if the name matches
        /// no row or several, or if the row holds more than one DownloadImage.
        /// </summary>
        static DownloadImage Icon(Harness app, string name)
        {
            var rows = ((ITemplatedItemsView<Cell>)app.Find<ListView>("piecesLV")).TemplatedItems;
            var row = rows.Cast<ViewCell>().Single(c => ((Model.Piece)c.BindingContext).name == name);
            return Harness.Descendants(row.View).OfType<DownloadImage>().Single();
        }

        /// <summary>
        /// Single requires exactly one recognizer; once a download has finished the icon has none,
        /// so tapping it again here would throw.
        /// </summary>
        static void Tap(View view)
        {
            ((TapGestureRecognizer)view.GestureRecognizers.Single()).SendTapped(view);
        }

        [Fact]
        public async Task DownloadFromTheListAndFromDetailsStoresThePages()
        {
            await Harness.StartService();
            var app = Harness.Start();
            await app.OpenList("Browse All Pieces");
            var icon = Icon(app, "River Etude");

            Tap(icon);
            // The icon switches from download.png to downloaded.png only when the download has
            // finished, so the wait polls the image source instead of the file system.
            await Harness.Until(() => ((FileImageSource)icon.Source).File == "downloaded.png");
            Assert.True(icon.IsVisible);
            Assert.Empty(icon.GestureRecognizers);
            var river = Path.Combine(app.Storage, "MyZenbevan", "pages", "etude-10-3");
            // GetFiles gives no fixed order, so the names are sorted before comparing; exactly
            // three pages must be stored for River Etude.
            Assert.Equal(new[] { "1.jpg", "2.jpg", "3.jpg" }, Directory.GetFiles(river).Select(Path.GetFileName).OrderBy(f => f));

            // The details page alerts on completion and hides its button; afterwards the music
            // view must read page 1 from the stored file, not from the service.
            await app.OpenPiece("Storm Etude");
            app.Click("Download");
            await app.Answer("Ok", "Download complete!");
            Assert.False(app.Find<Button>("downloadBT").IsVisible);
            app.Click("View sheet music");
            await Harness.Until(() => app.Find<Label>("pageLbl")?.Text == "1 of 4");
            string page = ((FileImageSource)app.Find<SMImage>("musicPage").Source).File;
            Assert.Equal(Path.Combine(app.Storage, "MyZenbevan", "pages", "etude-10-12", "1.jpg"), page);
            Assert.True(File.Exists(page));

            // A new start on the same storage shows that a download made from the list is kept:
            // River Etude's details have no download button.
            app = Harness.Start(app.Storage);
            await app.OpenPiece("River Etude");
            Assert.False(app.Find<Button>("downloadBT").IsVisible);
        }

        [Fact]
        public async Task DownloadWithoutTheServiceAlertsAndCanBeRetried()
        {
            // With the service stopped, both download paths alert and leave the control usable
            // again: the icon keeps download.png and its recognizer, the button stays enabled, and
            // no pages folder is made.
            await Harness.StopService();
            var app = Harness.Start();
            await app.OpenList("Browse All Pieces");
            var icon = Icon(app, "Spring Mazurka");

            Tap(icon);
            await app.Answer("Ok", "No internet connection.");
            Assert.True(icon.IsVisible);
            Assert.Equal("download.png", ((FileImageSource)icon.Source).File);
            Assert.Single(icon.GestureRecognizers);

            await app.OpenPiece("Spring Mazurka");
            app.Click("Download");
            await app.Answer("Ok", "No internet connection.");
            Assert.True(app.Find<Button>("downloadBT").IsEnabled);
            Assert.False(Directory.Exists(Path.Combine(app.Storage, "MyZenbevan", "pages", "mazurka-7-1")));
        }

        [Fact]
        public async Task DataCallsAnswerWhatTheServiceHolds()
        {
            await Harness.StartService();
            Harness.Start();
            // App.restService is read only after Start has run the app's set-up.
            var rest = App.restService;
            string source = Harness.Service + "/pages/etude-10-12/";

            // Ten pieces, id 3 and four page images for etude-10-12 match the data folder; id 99
            // gives null, and a folder without 1.jpg gives a page count of 0.
            Assert.Equal(10, (await rest.getAllPieces()).Length);
            Assert.Equal("Lantern Nocturne", (await rest.getPiece(3)).name);
            Assert.Null(await rest.getPiece(99));
            Assert.Equal(4, await rest.getPageNumber(source));
            Assert.Equal(0, await rest.getPageNumber(Harness.Service + "/pages/none/"));
            Assert.True(await Helper.Helper.ImageExists(source + "4.jpg"));
            Assert.False(await Helper.Helper.ImageExists(source + "5.jpg"));
            Assert.True(await Helper.Helper.LoadPage(source + "1.jpg"));
            Assert.False(await Helper.Helper.LoadPage(source + "9.jpg"));

            // Once the service is gone the calls must return null, 0 or false rather than throw.
            await Harness.StopService();
            Assert.Null(await rest.getAllPieces());
            Assert.Null(await rest.getPiece(3));
            Assert.Equal(0, await rest.getPageNumber(source));
            Assert.False(await Helper.Helper.ImageExists(source + "1.jpg"));

            // UpdatePiecePage isn't awaited, so its write is watched by polling GetPieceAsync
            // until page count 7 appears.
            App.Database.UpdatePiecePage(5, 7);
            await Harness.Until(() => App.Database.GetPieceAsync(5).Result.pages == 7);
        }
    }
}
