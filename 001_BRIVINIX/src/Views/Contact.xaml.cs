/*
 * Shows a fixed contact notice. The notice is inline HTML, so the page loads nothing over the
 * network. It is set on web only after InitializeComponent has created that view from the page's
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIVINIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Contact : ContentPage
    {
        public Contact()
        {
            InitializeComponent();
            var html = new HtmlWebViewSource();
            html.Html = @"<p><strong>Contact</strong></p>
                                <p><span style='font-weight: 400;'>Tollway Operations Ltd customer service. Hotline: 1800000000. Support: 5550100.</span></p>";
            web.Source = html;
        }
    }
}
