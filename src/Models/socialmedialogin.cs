/*
 * Holds the settings for Google and Facebook OAuth sign-in as constants: the app name, a client id
 * and redirect URL for each platform, the requested scope, and the authorize, token and user-info
 * endpoints. Because they are const, each value is copied into calling code at compile time, so a
 * change reaches only the assemblies that are rebuilt.
 */
namespace DrasaVel.Models
{
    /// <summary>
    /// App name, client ids, scopes and endpoints of the Google and Facebook sign-in flows.
    /// </summary>
    public class socialmedialogin
    {
        public const string AppName = "DrasaVel";

        public const string GoogleiOSClientId = "YOUR-GOOGLE-IOS-CLIENT-ID";
        public const string GoogleAndroidClientId = "YOUR-GOOGLE-ANDROID-CLIENT-ID";
        /// <summary>
        /// The redirect contains the iOS client id as its custom URL scheme, so it has to change
        /// whenever GoogleiOSClientId changes; the Android redirect below follows the same rule for
        /// its own id.
        /// </summary>
        public const string GoogleiOSRedirectUrl = "com.googleusercontent.apps.YOUR-GOOGLE-IOS-CLIENT-ID:/oauth2redirect";
        public const string GoogleAndroidRedirectUrl = "com.googleusercontent.apps.YOUR-GOOGLE-ANDROID-CLIENT-ID:/oauth2redirect";
        public const string GoogleScope = "https://www.googleapis.com/auth/userinfo.email";
        public const string GoogleAuthorizeUrl = "https://accounts.google.com/o/oauth2/auth";
        public const string GoogleAccessTokenUrl = "https://www.googleapis.com/oauth2/v4/token";
        public const string GoogleUserInfoUrl = "https://www.googleapis.com/oauth2/v2/userinfo";

        public const string FacebookiOSClientId = "YOUR-FACEBOOK-APP-ID";
        public const string FacebookAndroidClientId = "YOUR-FACEBOOK-APP-ID";
        public const string FacebookiOSRedirectUrl = "https://www.facebook.com/connect/login_success.html";
        public const string FacebookAndroidRedirectUrl = "https://www.facebook.com/connect/login_success.html";
        public const string FacebookScope = "email";
        public const string FacebookAuthorizeUrl = "https://www.facebook.com/dialog/oauth/";
        public const string FacebookAccessTokenUrl = "https://www.facebook.com/connect/login_success.html";
    }
}
