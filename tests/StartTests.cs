/*
 * Checks what a start sets up on storage and that About's buttons hand their intents to the
 * activity. Starts reuse storage folders to show the database is kept: a favorite set on one start
 * survives the next, and a MyZenbevan folder without Library still gets the database.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Xunit;

namespace MyZenbevan.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartDeploysTheDatabaseOnceAndShowsHome()
        {
            var app = Harness.Start();

            // The first start creates .nomedia and the database under MyZenbevan, and Home shows
            // its title and three buttons.
            Assert.True(File.Exists(Path.Combine(app.Storage, "MyZenbevan", ".nomedia")));
            Assert.True(File.Exists(Path.Combine(app.Storage, "MyZenbevan", "Library", App.DATABASE_NAME)));
            Assert.Equal(new[] { "== My Zenbevan ==", "[Favorites]", "[Browse All Pieces]", "[Browse By Category]" }, app.Lines);

            // The favorite must survive a restart, so an existing database isn't overwritten.
            App.Database.ToggleFavorite(4);
            Harness.Start(app.Storage);
            Assert.True(App.Database.IsFavorite(4));

            var withoutLibrary = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(withoutLibrary, "MyZenbevan"));
            Harness.Start(withoutLibrary);
            Assert.True(File.Exists(Path.Combine(withoutLibrary, "MyZenbevan", "Library", App.DATABASE_NAME)));
        }

        [Fact]
        public async Task AboutActionsStartTheirIntents()
        {
            // The first start's activity is held only weakly; the later start must let it be
            // collected.
            var beforeRelaunch = new WeakReference(Harness.Start().Activity);
            var app = Harness.Start();
            app.Menu("About");

            app.Click("Share");
            app.Click("Rate");
            app.Click("Feedback");

            // Intents are recorded in click order: share chooser, store view, mail chooser; both
            // choosers carry the real intent in ExtraIntent.
            var intents = app.Activity.StartedActivities;
            Assert.Equal(3, intents.Count);
            var share = (Intent)intents[0].Extras[Intent.ExtraIntent];
            Assert.Equal(Intent.ActionChooser, intents[0].Action);
            Assert.Equal(Intent.ActionSend, share.Action);
            Assert.Equal("text/plain", share.Type);
            Assert.Equal("Zenbevan complete works sheet music!", share.Extras[Intent.ExtraSubject]);
            Assert.Equal("market://details?id=com.example.sheetmusic", intents[1].Data.ToString());
            Assert.Equal(Intent.ActionView, intents[1].Action);
            var mail = (Intent)intents[2].Extras[Intent.ExtraIntent];
            Assert.Equal(Intent.ActionSendto, mail.Action);
            Assert.Equal("mailto:", mail.Data.ToString());
            Assert.Equal(new[] { "feedback@sheetmusic.example" }, mail.Extras[Intent.ExtraEmail]);
            Assert.Equal("Feedback/Suggestions for MyZenbevan", mail.Extras[Intent.ExtraSubject]);
            await Harness.AssertLetGo(beforeRelaunch);
        }
    }
}
