// Stand-in for Mono.Android (Xamarin.Android's binding of the Android API), which can't be had
// here: only the types and members that MyZenbevanDroid calls. Files live on this machine's
// disk; started activities are printed and kept, since no other app is here to take them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.Res;

namespace Android
{
    /// <summary>
    /// MainActivity's usings name this namespace; the permissions themselves are in the manifest.
    /// </summary>
    public static class Manifest
    {
    }
}

namespace Android.Runtime
{
    /// <summary>
    /// MainActivity's usings name this namespace.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PreserveAttribute : Attribute
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Environment
    {
        /// <summary>
        /// The folder that EXTERNAL_STORAGE names, as on a device; unset, a folder under the
        /// system temp folder.
        /// </summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string path = System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
                return new Java.IO.File(string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "MyZenbevan-sdcard") : path);
            }
        }
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public bool Exists()
        {
            return System.IO.File.Exists(Path) || Directory.Exists(Path);
        }

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            Directory.CreateDirectory(Path);
            return true;
        }

        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            System.IO.File.Create(Path).Dispose();
            return true;
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The app's assets: the Assets folder that the head project copies beside its assembly.
    /// </summary>
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return System.IO.File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        KeyboardHidden = 0x20,
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public AssetManager Assets { get; } = new AssetManager();

        /// <summary>
        /// Every intent given to StartActivity, in order.
        /// </summary>
        public List<Intent> StartedActivities { get; } = new List<Intent>();

        public void StartActivity(Intent intent)
        {
            StartedActivities.Add(intent);
            Console.WriteLine("[startActivity] " + intent);
        }
    }

    public class Intent
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            Extras[name] = value;
            return this;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            Intent chooser = new Intent(ActionChooser);
            chooser.Extras[ExtraIntent] = target;
            chooser.Extras[ExtraTitle] = title;
            return chooser;
        }

        public override string ToString()
        {
            var extras = Extras.Select(e => e.Key + "=" + (e.Value is string[] a ? string.Join(",", a) : e.Value));
            return "{" + Action + (Data == null ? "" : " " + Data) + (Type == null ? "" : " " + Type) + " " + string.Join(" ", extras) + "}";
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// What the system does to bring the activity up: runs its OnCreate.
        /// </summary>
        public void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }
}

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
    }

    public class MotionEvent
    {
        float x;
        float y;

        public MotionEventActions Action { get; private set; }

        /// <summary>
        /// In milliseconds, as the real event keeps it.
        /// </summary>
        public long EventTime { get; private set; }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { EventTime = eventTime, Action = action, x = x, y = y };
        }

        public float GetX()
        {
            return x;
        }

        public float GetY()
        {
            return y;
        }
    }

    /// <summary>
    /// Tells a fling from a single tap: a touch that ends within the touch slop of where it
    /// went down is a tap; one that travels further at more than the minimum fling velocity is a
    /// fling, with its velocity in pixels per second.
    /// </summary>
    public class GestureDetector
    {
        const float TouchSlop = 16;
        const float MinimumFlingVelocity = 50;

        readonly SimpleOnGestureListener listener;
        MotionEvent down;

        public GestureDetector(Context context, SimpleOnGestureListener listener)
        {
            this.listener = listener;
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                down = e;
                return true;
            }
            if (e.Action != MotionEventActions.Up || down == null)
                return false;

            MotionEvent start = down;
            down = null;
            float dx = e.GetX() - start.GetX();
            float dy = e.GetY() - start.GetY();
            if (Math.Abs(dx) <= TouchSlop && Math.Abs(dy) <= TouchSlop)
                return listener.OnSingleTapUp(e);

            float seconds = Math.Max(e.EventTime - start.EventTime, 1) / 1000f;
            float velocityX = dx / seconds;
            float velocityY = dy / seconds;
            if (Math.Max(Math.Abs(velocityX), Math.Abs(velocityY)) < MinimumFlingVelocity)
                return false;
            return listener.OnFling(start, e, velocityX, velocityY);
        }

        public class SimpleOnGestureListener
        {
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                return false;
            }

            public virtual bool OnSingleTapUp(MotionEvent e)
            {
                return false;
            }
        }
    }
}
