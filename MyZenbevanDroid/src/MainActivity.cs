/*
 * Hosts the Xamarin.Forms app on Android. The activity sets up Forms, copies the bundled database
 * asset to external storage and then starts the shared App, so the file is in place before App is
 * constructed. GestureListener turns flings and taps into "Gesture" messages with the values Back,
 * Forward or Tap. The activity listens for "AboutAction" messages and opens share, store-rating or
 * email screens through intents.
 */
using System.IO;
using Android;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Runtime;
using Android.Content.PM;
using Java.IO;
using Android.Net;
using Android.Content;
using Xamarin.Forms;

namespace MyZenbevan.Droid
{
    public class GestureListener : Android.Views.GestureDetector.SimpleOnGestureListener
    {
        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // A positive X velocity means the finger moved right, which sends Back; zero or
            // negative sends Forward, so a perfectly vertical fling also counts as Forward.
            if (velocityX > 0)
            {
                //Back
                MessagingCenter.Send<string, string>("", "Gesture", "Back");
            }
            else
            {
                //Forward
                MessagingCenter.Send<string, string>("", "Gesture", "Forward");
            }
            return base.OnFling(e1, e2, velocityX, velocityY);
        }

        public override bool OnSingleTapUp(MotionEvent e)
        {
            MessagingCenter.Send<string, string>("", "Gesture", "Tap");
            return base.OnSingleTapUp(e);
        }

    }

    [Activity(Label = "MyZenbevan", Icon = "@drawable/icon", Theme = "@style/MainTheme",
        ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation,
        MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            // Both layouts are assigned before base.OnCreate, which reads them to build the
            // toolbar and tabs.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            global::Xamarin.Forms.Forms.Init(this, bundle);
			DeployDatabaseToStorage(App.DATABASE_NAME);
			LoadApplication(new App());

            XFGloss.Droid.Library.Init(this, bundle);

            // Subscribed as this activity, so a finished activity is let go and only the running
            // one acts; Forms delivers a message only when the sender type and message name match.
            MessagingCenter.Subscribe<string, string>(this, "AboutAction", (sender, args) =>
            {
                // Any value other than these three is ignored.
                if (args == "Share")
                    Share();
                else if (args == "Rate")
                    Rate();
                else if (args == "Feedback")
                    Feedback();
            }, null);

        }

		public void DeployDatabaseToStorage(string dbName)
		{
			// MyZenbevan sits at the root of external storage, and the database lives in its
			// Library subfolder.
			string path = Environment.ExternalStorageDirectory.Path + "/MyZenbevan";
			Java.IO.File dirFile = new Java.IO.File(path + "/Library");
			// Mkdirs creates MyZenbevan and its Library subfolder, whichever of them is absent.
			if (!dirFile.Exists())
			{
				dirFile.Mkdirs();
			}
			Java.IO.File nomediaFile = new Java.IO.File(path + "/.nomedia");
			// CreateNewFile makes the empty .nomedia file only if it is absent, so repeat launches
			// leave it alone; the file tells the media scanner to skip this folder.
			nomediaFile.CreateNewFile();


			//Deploy database
			var output = Environment.ExternalStorageDirectory.Path + "/MyZenbevan/Library/" + dbName;					
			// The asset is copied only when no file exists yet, so a copy already on storage is
			// kept across launches.
			if (!System.IO.File.Exists(output))
			{
				using (BinaryReader reader = new BinaryReader(Assets.Open(dbName)))
				using (BinaryWriter writer = new BinaryWriter(new FileStream(output, FileMode.Create)))
				{
                    // Read returns how many bytes it filled, and 0 at the end of the asset. For a
                    // 5000-byte asset the loop writes 2048, 2048 and then 904 bytes before
                    // stopping.
                    byte[] buffer = new byte[2048];
					int length = 0;
					while ((length = reader.Read(buffer, 0, buffer.Length)) > 0)
					{
						writer.Write(buffer, 0, length);
					}
				}
			}
		}

        /// <summary>
        /// Plain-text share sheet through a chooser, so the user picks the app.
        /// </summary>
        public void Share()
        {
            var intent = new Android.Content.Intent();
            intent.SetAction(Android.Content.Intent.ActionSend);
            intent.PutExtra(Android.Content.Intent.ExtraText, "Check out this Zenbevan's complete works sheet music app: http://play.google.com/store/apps/details?id=com.example.sheetmusic");
            intent.PutExtra(Android.Content.Intent.ExtraSubject, "Zenbevan complete works sheet music!");
            intent.SetType("text/plain");
            StartActivity(Android.Content.Intent.CreateChooser(intent, "Share with.."));
        }

        public void Rate()
        {
            // The market scheme opens the store app directly, with no chooser.
            string link = "market://details?id=com.example.sheetmusic";
            Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(link));
            StartActivity(intent);
        }

        public void Feedback()
        {
            var intent = new Intent(Intent.ActionSendto);
            // A bare mailto URI limits the targets to email apps, and the recipient comes from
            // ExtraEmail.
            intent.SetData(Uri.Parse("mailto:"));
            intent.PutExtra(Intent.ExtraEmail, new string[] { "feedback@sheetmusic.example" });
            intent.PutExtra(Intent.ExtraSubject, "Feedback/Suggestions for MyZenbevan");
            intent.PutExtra(Intent.ExtraText, "Dear Developer,\n\n");
            StartActivity(Intent.CreateChooser(intent, "Send with.."));
        }
    }
}
