using Xamarin.Forms;
namespace DrasaVel.CustomRenderer
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {
        }
    }
}
