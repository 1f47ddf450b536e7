#pragma warning disable 105
using DrasaVel.CustomRenderer;
using DrasaVel.Views;
using DrasaVel.Views.en;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.CodeDom.Compiler;
using System.Net.Http;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar {
    public partial class loginpage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Loads the XAML first; every FindByName below returns null if the markup has not been
        /// applied yet, or if the x:Name in the XAML is changed.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(loginpage));
            this.entry_username = this.FindByName<DrasaVel.CustomRenderer.CustomEntry>("entry_username");
            this.entry_password = this.FindByName<DrasaVel.CustomRenderer.CustomEntry>("entry_password");
            // The sign-in control is a tappable SVG image rather than a Button, so it carries no
            // Clicked event of its own.
            this.Btn_signin = this.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage>("Btn_signin");
            this.ActivitySpinner = this.FindByName<global::Xamarin.Forms.ActivityIndicator>("ActivitySpinner");
            // The popup grid and its label are looked up together, so both names must exist in the
            // XAML.
            this.popup = this.FindByName<global::Xamarin.Forms.Grid>("popup");
            this.poptext = this.FindByName<global::Xamarin.Forms.Label>("poptext");
        }
    }
}
