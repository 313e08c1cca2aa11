/*
 * Sets the back button title shown for this page to "Back", and provides a handler that clears a
 * ListView's selected item whenever its selection changes.
 */
using Xamarin.Forms;

namespace BranoTor.Views
{
    public class BaseContentPage : ContentPage
    {
        public BaseContentPage()
        {
            NavigationPage.SetBackButtonTitle(this, "Back");
        }

        public void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
