/*
 * Starts the app the way a new process would, by creating MainActivity on a new or reused storage
 * folder, and drives it through the Xamarin.Forms controllers (button clicks, tap recognizers,
 * list selection, toolbar and menu items, dialog answers) instead of real input. The web service
 * instance is one static shared by all tests, and the module initializer sets the service endpoint
 * variable before any test starts the app. Screen is always the platform's current page, so Find,
 * Click, Lines and Rows follow navigation as it happens. Until polls a condition for up to about
 * ten seconds and then asserts it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.OS;
using Microsoft.AspNetCore.Builder;
using MyZenbevan;
using MyZenbevan.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyZenbevan.Tests
{
    /// <summary>
    /// Starts the app as stubs/AndroidHost does and drives it as a user would.
    /// </summary>
    public class Harness
    {
        public const string Service = "http://127.0.0.1:5080";
        static WebApplication service;

        /// <summary>
        /// A module initializer runs once as the test assembly loads, ahead of any test code.
        /// </summary>
        [ModuleInitializer]
        internal static void PointAtTheServiceStandIn()
        {
            System.Environment.SetEnvironmentVariable("ZENBEVAN_END_POINT", Service + "/api/zenbevan/");
        }

        public MainActivity Activity { get; private set; }

        public string Storage { get; private set; }

        public Platform Platform => Activity.Platform;

        public Page Screen => Platform.CurrentPage;

        /// <summary>
        /// One start of the app, as a new process would make it, on the given external storage
        /// (a new empty folder by default).
        /// </summary>
        public static Harness Start(string storage = null)
        {
            // A new temporary folder is empty; passing an existing one keeps its database and
            // downloaded pages, as a restart of the app would.
            storage = storage ?? Directory.CreateTempSubdirectory().FullName;
            System.Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", storage);
            // Clearing the static App.database keeps the new start from reusing the previous
            // start's database object, which may belong to another storage folder.
            App.database = null;
            var activity = new MainActivity();
            activity.PerformCreate(new Bundle());
            return new Harness { Activity = activity, Storage = storage };
        }

        public static async Task StartService()
        {
            // The null checks make StartService and StopService safe to call twice, so a test can
            // set the state it needs whatever the previous test left. The data folder lies beside
            // the test binaries.
            if (service != null)
                return;
            service = ZenbevanService.Create(Path.Combine(AppContext.BaseDirectory, "data"), Service);
            await service.StartAsync();
        }

        public static async Task StopService()
        {
            if (service == null)
                return;
            // Stopping, disposing and clearing the field lets a later StartService build a new
            // instance on the same URL.
            await service.StopAsync();
            await service.DisposeAsync();
            service = null;
        }

        public static async Task Until(Func<bool> condition)
        {
            // 500 tries of 20 ms give about ten seconds; the condition is checked once more so a
            // timeout fails the assertion instead of passing silently.
            for (int i = 0; i < 500 && !condition(); i++)
                await Task.Delay(20);
            Assert.True(condition());
        }

        /// <summary>
        /// Waits until nothing holds the closed pages or activities any more; a closed page may
        /// still be loading an image.
        /// </summary>
        public static Task AssertLetGo(params WeakReference[] closed)
        {
            // Each try forces a collection and finalizers, as a weak reference only dies once a
            // collection finds nothing holding its target.
            return Until(() =>
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return closed.All(item => !item.IsAlive);
            });
        }

        /// <summary>
        /// Lines is the platform's text form of the current page; list rows read "- name /
        /// details", and Rows keeps only the name before the first " / ".
        /// </summary>
        public List<string> Lines => Platform.Describe(Screen);

        public List<string> Rows => Lines.Where(l => l.StartsWith("- ")).Select(l => l.Substring(2).Split(" / ")[0]).ToList();

        public T Find<T>(string name)
        {
            return Screen.FindByName<T>(name);
        }

        public void Click(string text)
        {
            // Only visible buttons match, so a hidden button with the same text is skipped; Single
            // throws when none or several match.
            var button = Descendants(Screen).OfType<Button>().Single(b => b.Text == text && b.IsVisible);
            ((IButtonController)button).SendClicked();
        }

        public void Menu(string title)
        {
            var menu = ((FlyoutPage)Application.Current.MainPage).Flyout.FindByName<ListView>("menuLV");
            menu.SelectedItem = menu.ItemsSource.Cast<CustomClasses.MasterPageItem>().Single(i => i.Title == title);
        }

        public void Toolbar(string text)
        {
            ((IMenuItemController)Screen.ToolbarItems.Single(t => t.Text == text)).Activate();
        }

        public async Task OpenList(string button)
        {
            Click(button);
            await Until(() => Rows.Count > 0);
        }

        public async Task Select(string row)
        {
            var list = Descendants(Screen).OfType<ListView>().Single();
            // Plain items such as category names match by ToString, pieces by name. The wait needs
            // the page to clear the selection once it has handled it.
            list.SelectedItem = list.ItemsSource.Cast<object>().Single(i => i.ToString() == row || (i as Model.Piece)?.name == row);
            await Until(() => list.SelectedItem == null);
        }

        /// <summary>
        /// Opens a piece's details from the list on screen, or from all pieces when on Home.
        /// </summary>
        public async Task OpenPiece(string name)
        {
            // Home shows no rows, so all pieces are listed first; the wait needs both the piece's
            // title and the content view visible.
            if (Rows.Count == 0)
                await OpenList("Browse All Pieces");
            await Select(name);
            await Until(() => Screen.Title == name && Find<View>("content").IsVisible);
        }

        public async Task Answer(string button, string alertMessage = null)
        {
            // Only the first open dialog is checked and answered; the message check casts it to an
            // alert, so pass a message only where an alert, not an action sheet, is expected.
            await Until(() => Platform.OpenDialogs.Count > 0);
            if (alertMessage != null)
                Assert.Equal(alertMessage, ((Xamarin.Forms.Internals.AlertArguments)Platform.OpenDialogs[0]).Message);
            Platform.Answer(button);
        }

        public static IEnumerable<Element> Descendants(Element element)
        {
            // Depth-first over LogicalChildren, each parent before its children, yielded lazily.
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (Element descendant in Descendants(child))
                    yield return descendant;
            }
        }
    }
}
