// Stand-in for the XFGloss package (not served here): a page's background gradient. The steps
// added go to a Xamarin.Forms LinearGradientBrush, which is the background of the page the
// gradient is attached to through ContentPageGloss.BackgroundGradient.
using Xamarin.Forms;

namespace XFGloss
{
    public class Gradient
    {
        internal LinearGradientBrush Brush { get; } = new LinearGradientBrush();

        public GradientStopCollection Steps => Brush.GradientStops;

        public void AddStep(Color color, double position)
        {
            Brush.GradientStops.Add(new GradientStop(color, (float)position));
        }
    }

    public static class ContentPageGloss
    {
        public static readonly BindableProperty BackgroundGradientProperty =
            BindableProperty.CreateAttached("BackgroundGradient", typeof(Gradient), typeof(ContentPageGloss), null,
                propertyChanged: (bindable, oldValue, newValue) => ((VisualElement)bindable).Background = ((Gradient)newValue)?.Brush);

        public static Gradient GetBackgroundGradient(BindableObject bindable)
        {
            return (Gradient)bindable.GetValue(BackgroundGradientProperty);
        }

        public static void SetBackgroundGradient(BindableObject bindable, Gradient value)
        {
            bindable.SetValue(BackgroundGradientProperty, value);
        }
    }
}

namespace XFGloss.Droid
{
    public static class Library
    {
        /// <summary>
        /// The package's Android set-up; here the gradient needs no platform part, as
        /// Xamarin.Forms draws the brush itself.
        /// </summary>
        public static void Init(object context, object bundle)
        {
        }
    }
}
