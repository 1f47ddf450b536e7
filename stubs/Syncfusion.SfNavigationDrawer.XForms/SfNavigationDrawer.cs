// Stand-in for Syncfusion's SfNavigationDrawer (not served by any registry): a Xamarin.Forms Grid
// holding ContentView, with DrawerContentView laid over it only while the drawer is open;
// ToggleDrawer() opens or closes it.
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    [ContentProperty(nameof(ContentView))]
    public class SfNavigationDrawer : Grid
    {
        View contentView;
        View drawerContentView;
        View shownDrawer;
        bool isOpen;

        public View ContentView
        {
            get { return contentView; }
            set
            {
                if (contentView != null)
                    Children.Remove(contentView);
                contentView = value;
                Children.Insert(0, value);
            }
        }

        public View DrawerContentView
        {
            get { return drawerContentView; }
            set { drawerContentView = value; ShowDrawer(); }
        }

        public bool IsOpen
        {
            get { return isOpen; }
            set { isOpen = value; ShowDrawer(); }
        }

        public void ToggleDrawer()
        {
            IsOpen = !IsOpen;
        }

        void ShowDrawer()
        {
            if (shownDrawer != null)
                Children.Remove(shownDrawer);
            shownDrawer = isOpen ? drawerContentView : null;
            if (shownDrawer != null)
                Children.Add(shownDrawer);
        }
    }
}
