/*
 * Entry that draws black text on a white background by default.
 */
using Xamarin.Forms;

namespace BranoTor.Renderers
{
    public class BoxEntry : Entry
    {
        public BoxEntry()
        {
            BackgroundColor = Color.White;
            TextColor = Color.Black;
        }
    }
}
