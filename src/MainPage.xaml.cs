/*
 * Code-behind for a Xamarin.Forms content page that adds no logic of its own.
 */
namespace DrasaVel {
    
    
    public partial class MainPage : global::Xamarin.Forms.ContentPage {
        
        public MainPage() {
            // Loads the layout declared in the page's XAML; without it the page stays empty.
            this.InitializeComponent();
        }
    }
}
