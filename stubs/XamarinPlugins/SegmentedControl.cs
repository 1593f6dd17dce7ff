// Stand-in for SegmentedControl.FormsPlugin (not served): ValueChanged is raised with NewValue when the selected
// segment changes.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SegmentedControl.FormsPlugin.Abstractions
{
    public class ValueChangedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }

    public class SegmentedControlOption : View
    {
        public string Text { get; set; }
    }

    public class SegmentedControl : View
    {
        private int selectedSegment;

        public IList<SegmentedControlOption> Children { get; } = new List<SegmentedControlOption>();
        public Color TintColor { get; set; }
        public Color SelectedTextColor { get; set; }
        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// A plain property here, so XAML bindings cannot set it; in the plugin SelectedSegment is
        /// a bindable property.
        /// </summary>
        public int SelectedSegment
        {
            get { return selectedSegment; }
            set
            {
                if (selectedSegment == value) return;
                selectedSegment = value;
                ValueChanged?.Invoke(this, new ValueChangedEventArgs { NewValue = value });
            }
        }
    }
}
