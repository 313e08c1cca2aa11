/*
 * Picker that draws black text on a white background by default.
 */
using Xamarin.Forms;

namespace BranoTor.Renderers
{
    public class BoxPicker : Picker
    {
        public BoxPicker()
        {
            BackgroundColor = Color.White;
            TextColor = Color.Black;
        }
    }
}
