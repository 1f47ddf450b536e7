// Stand-in for Syncfusion's SfTabView (not served by any registry): a Xamarin.Forms view with a
// row of tab headers (an item's HeaderContent, or a button with its Title) and, above or below
// it (TabHeaderPosition), the selected item only. Tapping a header selects that item.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, propertyChanged: (bindable, oldValue, newValue) => ((SfTabView)bindable).Refresh());

        readonly StackLayout layout = new StackLayout();
        readonly StackLayout headers = new StackLayout { Orientation = StackOrientation.Horizontal };
        readonly ContentView body = new ContentView();
        TabHeaderPosition tabHeaderPosition;

        public SfTabView()
        {
            layout.Children.Add(headers);
            layout.Children.Add(body);
            Content = layout;
            Items.CollectionChanged += (sender, e) => Refresh();
        }

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public TabHeaderPosition TabHeaderPosition
        {
            get { return tabHeaderPosition; }
            set
            {
                tabHeaderPosition = value;
                layout.Children.Clear();
                layout.Children.Add(value == TabHeaderPosition.Top ? headers : (View)body);
                layout.Children.Add(value == TabHeaderPosition.Top ? body : (View)headers);
            }
        }

        public TabDisplayMode DisplayMode { get; set; }
        public int VisibleHeaderCount { get; set; }
        public double TabHeight { get; set; }
        public bool EnableSwiping { get; set; }
        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; }

        void Refresh()
        {
            headers.Children.Clear();
            for (int i = 0; i < Items.Count; i++)
            {
                int index = i;
                var command = new Command(() => SelectedIndex = index);
                View header = Items[i].HeaderContent;
                if (header == null)
                    header = new Button { Text = Items[i].Title, Command = command };
                else
                    header = new ContentView { Content = header, GestureRecognizers = { new TapGestureRecognizer { Command = command } } };
                headers.Children.Add(header);
            }
            body.Content = SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null;
        }
    }

    // Stand-in for Syncfusion's SfTabItem: one tab, whose Content shows while it is selected.
    public class SfTabItem : ContentView
    {
        public string Title { get; set; }
        public View HeaderContent { get; set; }
        public ImageSource ImageSource { get; set; }
        public Color TitleFontColor { get; set; }
        public double TitleFontSize { get; set; }
        public double FontIconFontSize { get; set; }
        public Color FontIconFontColor { get; set; }
        public Color SelectionColor { get; set; }
    }

    // Stand-in for Syncfusion's tab selection indicator settings.
    public class SelectionIndicatorSettings
    {
        public Color Color { get; set; }
    }

    // Stand-in for Syncfusion's tab header positions.
    public enum TabHeaderPosition
    {
        Top,
        Bottom
    }

    // Stand-in for Syncfusion's tab header display modes.
    public enum TabDisplayMode
    {
        Text,
        ImageWithText
    }
}

// Stand-in for the namespace of Syncfusion's tab view assembly that src names only in a `using`
// line; a public type makes the namespace exist.
namespace Syncfusion.SfTabView.XForms
{
    public static class NamespaceMarker
    {
    }
}
