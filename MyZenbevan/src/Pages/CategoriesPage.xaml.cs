/*
 * Lists the category names from Constants.CATEGORIES, and tapping one opens a ListOfPiecesPage for
 * that category.
 */
using System;
using Xamarin.Forms;
using MyZenbevan.Helper;


namespace MyZenbevan.Pages
{
	public partial class CategoriesPage : ContentPage
	{
		public CategoriesPage ()
		{
            Title = "Browse Categories";
            InitializeComponent ();
            categoriesLV.ItemsSource = Constants.CATEGORIES;
		}
        async void OnCategorySelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item, and this
            // check ends that second call.
            if (((ListView)sender).SelectedItem == null)
                return; // don't do anything if we just de-selected the row

            // The cast holds only while every entry in Constants.CATEGORIES is a string.
            string category = (string)e.SelectedItem;

            // de-select the row
            ((ListView)sender).SelectedItem = null;

            // The row was cleared before navigating, so the same category can be tapped again on
            // return.
            await Navigation.PushAsync(new ListOfPiecesPage(category));
        }
    }
}
