using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using DrasaVel.CustomRenderer;

namespace DrasaVel.Views.ar
{
    public partial class guestpersonalinfo : global::Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Loads the page's XAML, then binds each x:Name element to its field; lookups must follow
        /// the load because the names exist only after it.
        /// </summary>
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(guestpersonalinfo));
            // FindByName returns null when a name is absent from the XAML, so renaming an element
            // there leaves its field null.
            txtFullName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DrasaVel.CustomRenderer.CustomEntry>(this, "txtFullName");
            txtPhone = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DrasaVel.CustomRenderer.CustomEntry>(this, "txtPhone");
            txtEmail = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DrasaVel.CustomRenderer.CustomEntry>(this, "txtEmail");
            txtCity = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DrasaVel.CustomRenderer.CustomEntry>(this, "txtCity");
            // The address field is looked up as a CustomEditor, unlike the other inputs which are
            // CustomEntry; the cast must match the XAML type.
            txtAddress = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DrasaVel.CustomRenderer.CustomEditor>(this, "txtAddress");
            picker = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "picker");
            // The popup Grid and its label poptext are looked up separately so the message text
            // can change without rebuilding the popup.
            popup = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "popup");
            poptext = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "poptext");
        }
    }
}
