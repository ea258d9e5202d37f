/*
 * Shows a fresh instance of a picked menu row's TargetType, wrapped in a NavigationPage, as the
 * detail, then closes the flyout.
 */
using System;
using MyZenbevan.CustomClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyZenbevan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : FlyoutPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (!(e.SelectedItem is MasterPageItem item))
                return;

            // Setting null raises this event again with no item, which returns at the check above.
            menuLV.SelectedItem = null;
            Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargetType));
            IsPresented = false;
        }
    }
}
