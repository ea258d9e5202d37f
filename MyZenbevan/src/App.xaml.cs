/*
 * Sets up the application's shared services as static fields, loads the global styles and shows a
 * MainPage as the root page. The SQLite database opens lazily the first time Database is read, at
 * a path the platform's IStorage builds from DATABASE_NAME.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MyZenbevan.Data;
using MyZenbevan.Pages;

namespace MyZenbevan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public static readonly string DATABASE_NAME = "MyZenbevanSQLite2.sqlite";

        public static RestService restService;
        public static IStorage storage;
        public static MainPage masterDetailPage;

        public static MyZenbevanDatabase database;
        public static MyZenbevanDatabase Database
        {
            get
            {
                // The database opens only on the first read, and every later read returns the same
                // instance.
                if (database == null)
                {
                    database = new MyZenbevanDatabase(DependencyService.Get<IStorage>().GetLocalFilePath(DATABASE_NAME));
                }
                return database;
            }
        }

        public App()
        {
            InitializeComponent();

            var style = new GlobalStyles();
            // Replaces the whole resource dictionary with the one that GlobalStyles builds.
            this.Resources = style.Resources;

            restService = new RestService();
            storage = DependencyService.Get<IStorage>();
            // This runs after the service fields are assigned, so they are already set while the
            // page is being built.
            masterDetailPage = new MainPage();
            MainPage = masterDetailPage;
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
