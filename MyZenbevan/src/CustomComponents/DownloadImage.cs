/*
 * An Image subclass with one extra bindable string property, FileSource, which defaults to an
 * empty string and can be set or bound from XAML.
 */
using Xamarin.Forms;

namespace MyZenbevan.CustomComponents
{
    public class DownloadImage : Image
    {
        public static readonly BindableProperty FileSourceProperty =
            BindableProperty.Create("FileSource", typeof(string), typeof(DownloadImage), string.Empty);

        public string FileSource
        {
            get { return (string)GetValue(FileSourceProperty); }
            set { SetValue(FileSourceProperty, value); }
        }
    }
}
