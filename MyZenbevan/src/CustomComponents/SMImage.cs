/*
 * Image subclass that adds no behaviour to the Xamarin.Forms Image.
 */
using Xamarin.Forms;

namespace MyZenbevan.CustomComponents
{
    public class SMImage: Image
    {
        public SMImage()
        {

        }
    }
}
