/*
 * Error page whose constructor loads its XAML and shows any load failure in an alert; its home
 * handler leaves the page only when Connectivity reports internet access, pushing the English home
 * view or homepage according to the current app language.
 */
#pragma warning disable 105
using DrasaVel.CustomRenderer;
using System;
using System.CodeDom.Compiler;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class networkerror : global::Xamarin.Forms.ContentPage {
        
        public networkerror() {
            try {
                this.InitializeComponent();
            }
            catch (Exception e) {
                this.DisplayAlert("Error", e.Message, "Ok");
            }
        }
        
        public void home(object sender, EventArgs e) {
            try {
                // Without internet access the tap does nothing, so this page stays on screen.
                if ((Connectivity.NetworkAccess == NetworkAccess.Internet)) {
                    if ((App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)) {
                        this.Navigation.PushAsync(new DrasaVel.Views.en.TabPages.HomeView());
                    }
                    else {
                        // Every language other than English takes this branch.
                        this.Navigation.PushAsync(new homepage());
                    }
                }
            }
            catch (Exception ex) {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
