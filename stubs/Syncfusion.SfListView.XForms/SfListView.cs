// Stand-in for Syncfusion's SfListView (not served by any registry): a Xamarin.Forms Grid that
// shows ItemsSource through ItemTemplate, one child view per item (BindingContext = the item),
// SpanCount items to a row when LayoutManager is a GridLayout, built again whenever the source,
// its contents or the template change. Tapping an item view (its TapGestureRecognizer) raises
// ItemTapped with that item.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class SfListView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null, propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay);

        DataTemplate itemTemplate;
        GridLayout layoutManager;

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set { itemTemplate = value; Refresh(); }
        }

        public GridLayout LayoutManager
        {
            get { return layoutManager; }
            set { layoutManager = value; Refresh(); }
        }

        public double ItemSize { get; set; }
        public Thickness ItemSpacing { get; set; }
        public Color SelectionBackgroundColor { get; set; }
        public SelectionMode SelectionMode { get; set; }
        public bool IsScrollBarVisible { get; set; }
        public bool IsScrollingEnabled { get; set; }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= list.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += list.OnCollectionChanged;
            list.Refresh();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        void Refresh()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            int span = LayoutManager == null ? 1 : Math.Max(1, LayoutManager.SpanCount);
            int index = 0;
            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var view = content as View ?? ((ViewCell)content).View;
                view.BindingContext = item;
                var tapped = item;
                view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => ItemTapped?.Invoke(this, new ItemTappedEventArgs { ItemData = tapped })) });
                Children.Add(view, index % span, index / span);
                index++;
            }
        }
    }

    // Stand-in for Syncfusion's GridLayout layout manager of SfListView: items per row.
    public class GridLayout
    {
        public int SpanCount { get; set; } = 1;
    }

    // Stand-in for Syncfusion's SfListView ItemTapped arguments: the tapped item.
    public class ItemTappedEventArgs : EventArgs
    {
        public object ItemData { get; set; }
    }

    // Stand-in for Syncfusion's SfListView selection mode.
    public enum SelectionMode
    {
        Single,
        Multiple
    }
}

// Stand-in for the namespace of Syncfusion's list view assembly that src names only in `using`
// lines; a public type makes the namespace exist.
namespace Syncfusion.SfListView.XForms
{
    public static class NamespaceMarker
    {
    }
}
