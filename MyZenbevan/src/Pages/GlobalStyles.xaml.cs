/*
 * Content page whose XAML markup is compiled at build time.
 */
namespace MyZenbevan.Pages
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlobalStyles : ContentPage
    {
        public GlobalStyles()
        {
            // Loads that markup; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
