using Xamarin.Forms;
namespace DrasaVel.CustomRenderer
{
    public class CustomEditor: Editor
    {
    }
}
