/*
 * Shows a fixed about text in the page's web view. The text is inline HTML, set once
 * InitializeComponent has created that view from the XAML. It changes only by editing this string.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIVINIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class aboutus : ContentPage
    {
        public aboutus()
        {
            InitializeComponent();
            var html = new HtmlWebViewSource();
            html.Html = @"<p><strong>About</strong></p>
                                <p><span style='font-weight: 400;'>This app is provided by Tollway Operations Ltd (TOL) to plan journeys on its highway: toll fares, distance and time, and incidents and cameras on the route.</span></p>";
            web.Source = html;
        }
    }
}
