// Stand-in for Syncfusion's SfPopupLayout (not served): Show builds the popup's header and content from its
// templates into the PopupView, Dismiss closes it.
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public class PopupView : StackLayout
    {
        public bool ShowFooter { get; set; }
        public DataTemplate HeaderTemplate { get; set; }
        public DataTemplate ContentTemplate { get; set; }
    }

    public class SfPopupLayout : ContentView
    {
        public PopupView PopupView { get; set; }
        public bool IsOpen { get; private set; }

        public void Show()
        {
            PopupView.Children.Clear();
            if (PopupView.HeaderTemplate != null) PopupView.Children.Add((View)PopupView.HeaderTemplate.CreateContent());
            if (PopupView.ContentTemplate != null) PopupView.Children.Add((View)PopupView.ContentTemplate.CreateContent());
            IsOpen = true;
        }

        public void Dismiss()
        {
            IsOpen = false;
        }
    }
}
