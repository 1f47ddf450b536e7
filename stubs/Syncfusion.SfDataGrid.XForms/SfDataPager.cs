// Stand-in for Syncfusion's SfDataPager (not served by any registry): a Xamarin.Forms row of
// numbered page buttons. When Source is set it selects the first page, and a tap on a page
// button selects that page; each selection raises OnDemandLoading with the page's start index
// and the page size, and the page's handler fills its list with that slice.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms.DataPager
{
    public class SfDataPager : StackLayout
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(object), typeof(SfDataPager), null, propertyChanged: OnSourceChanged);

        public event EventHandler<OnDemandLoadingEventArgs> OnDemandLoading;

        public SfDataPager()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public int PageSize { get; set; } = 10;
        // The number of pages when Source is not a collection whose count gives it.
        public int PageCount { get; set; }
        // How many numbered buttons show at once, around the selected page.
        public int NumericButtonCount { get; set; } = 5;
        public NumericButtonsGenerateMode NumericButtonsGenerateMode { get; set; }
        public bool UseOnDemandPaging { get; set; }
        public ButtonShape ButtonShape { get; set; }
        public Color AccentBackground { get; set; }
        public AppearanceManager AppearanceManager { get; set; } = new AppearanceManager();

        public double ButtonSpacing
        {
            get { return Spacing; }
            set { Spacing = value; }
        }

        static void OnSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
                ((SfDataPager)bindable).MoveToPage(0);
        }

        void MoveToPage(int page)
        {
            int pages = Source is ICollection collection ? Math.Max(1, (collection.Count + PageSize - 1) / PageSize) : PageCount;
            int first = Math.Max(0, Math.Min(page - NumericButtonCount / 2, pages - NumericButtonCount));
            Children.Clear();
            for (int i = first; i < pages && i < first + NumericButtonCount; i++)
            {
                int target = i;
                bool selected = i == page;
                Children.Add(new Button
                {
                    Text = (i + 1).ToString(),
                    TextColor = selected ? AppearanceManager.GetNumericButtonSelectionForegroundColor() : AppearanceManager.GetNumericButtonForegroundColor(),
                    BackgroundColor = selected ? AppearanceManager.GetNumericButtonSelectionBackgroundColor() : AppearanceManager.GetNumericButtonBackgroundColor(ButtonShape),
                    BorderColor = AppearanceManager.GetPagerButtonBorderColor(ButtonShape),
                    Command = new Command(() => MoveToPage(target))
                });
            }
            OnDemandLoading?.Invoke(this, new OnDemandLoadingEventArgs { StartIndex = page * PageSize, PageSize = PageSize });
        }
    }

    // Stand-in for Syncfusion's pager appearance: the colours of the page buttons, which the app
    // overrides in a subclass.
    public class AppearanceManager
    {
        public virtual Color GetNumericButtonSelectionBackgroundColor()
        {
            return Color.Default;
        }

        public virtual Color GetNumericButtonSelectionForegroundColor()
        {
            return Color.Default;
        }

        public virtual Color GetNumericButtonForegroundColor()
        {
            return Color.Default;
        }

        public virtual Color GetNumericButtonBackgroundColor(ButtonShape shape = ButtonShape.Circle)
        {
            return Color.Default;
        }

        public virtual Color GetPagerButtonBorderColor(ButtonShape shape = ButtonShape.Circle)
        {
            return Color.Default;
        }
    }

    // Stand-in for Syncfusion's pager OnDemandLoading arguments: the page to load.
    public class OnDemandLoadingEventArgs : EventArgs
    {
        public int StartIndex { get; set; }
        public int PageSize { get; set; }
    }

    // Stand-in for Syncfusion's pager button shapes.
    public enum ButtonShape
    {
        Circle,
        Rectangle
    }

    // Stand-in for Syncfusion's pager numeric-button modes.
    public enum NumericButtonsGenerateMode
    {
        Auto
    }
}
