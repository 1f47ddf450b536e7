#pragma warning disable 105
using DrasaVel.CustomRenderer;
using System;
using System.CodeDom.Compiler;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePathAttribute("Views\\ar\\networkerror.xaml")]
    public class networkerror : global::Xamarin.Forms.ContentPage {
        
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
                if ((Connectivity.NetworkAccess == NetworkAccess.Internet)) {
                    if ((App.AppCurrentLanguage == enLanguage.English)) {
                        this.Navigation.PushAsync(new DrasaVel.Views.en.TabPages.HomeView());
                    }
                    else {
                        this.Navigation.PushAsync(new homepage());
                    }
                }
            }
            catch (Exception ex) {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        
        [GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            this.__InitComponentRuntime();
        }
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(networkerror));
        }
    }
}
