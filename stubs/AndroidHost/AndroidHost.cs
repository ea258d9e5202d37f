// Stand-in for the Android system's part in starting the app, which can't be had here: creates
// the activity marked MainLauncher, runs its OnCreate, prints the page on screen and exits.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;

public static class AndroidHost
{
    public static void Main()
    {
        Type launcher = Assembly.Load("MyZenbevanDroid").GetTypes()
            .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        var activity = (FormsAppCompatActivity)Activator.CreateInstance(launcher);
        activity.PerformCreate(new Bundle());
        foreach (string line in Platform.Describe(activity.Platform.CurrentPage))
            Console.WriteLine(line);
    }
}
