using Android.Content;
using Android.Views;
using MyZenbevan.CustomComponents;
using MyZenbevan.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SMImage), typeof(SMImageRenderer))]
namespace MyZenbevan.Droid
{
    /// <summary>
    /// Feeds the music page's touches to a GestureDetector, whose GestureListener turns swipes and
    /// taps into "Gesture" messages.
    /// </summary>
    public class SMImageRenderer : ImageRenderer
    {
        readonly GestureDetector gestureDetector;

        public SMImageRenderer(Context context) : base(context)
        {
            gestureDetector = new GestureDetector(context, new GestureListener());
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            gestureDetector.OnTouchEvent(e);
            return true;
        }
    }
}
