using Xamarin.Auth;
using Xamarin.Forms;

namespace DrasaVel.Models
{
    /// <summary>
    /// Holds one authenticator shared across the app in a static field; a new sign-in overwrites
    /// the previous one.
    /// </summary>
    public class AuthenticationState
    {
        // This field stores the object that manages user authentication.
        static public OAuth2Authenticator Authenticator;
    }
}
