// Stand-in for Syncfusion's SfComboBox (not served): only the members the app uses. SelectedValue is read from the
// selected item through SelectedValuePath; SelectionChanged is raised when the selection changes.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public class SfComboBox : View
    {
        private object selectedItem;

        public IEnumerable DataSource { get; set; }
        public string DisplayMemberPath { get; set; }
        public string SelectedValuePath { get; set; }
        public bool IsEditableMode { get; set; }
        public string Watermark { get; set; }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value)) return;
                selectedItem = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        public object SelectedValue
        {
            get
            {
                if (selectedItem == null || string.IsNullOrEmpty(SelectedValuePath)) return selectedItem;
                return selectedItem.GetType().GetProperty(SelectedValuePath).GetValue(selectedItem);
            }
        }
    }
}
