// Stand-in for Syncfusion's SfCheckBox (not served by any registry): a Xamarin.Forms CheckBox with
// a Text, raising StateChanged with the new IsChecked whenever IsChecked changes.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfCheckBox : CheckBox
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfCheckBox), null);

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public SfCheckBox()
        {
            CheckedChanged += (sender, e) => StateChanged?.Invoke(this, new StateChangedEventArgs { IsChecked = e.Value });
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }

    // Stand-in for Syncfusion's check box StateChanged arguments: the new state.
    public class StateChangedEventArgs : EventArgs
    {
        public bool? IsChecked { get; set; }
    }
}
