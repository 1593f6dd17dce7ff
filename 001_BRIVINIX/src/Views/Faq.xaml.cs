/*
 * Shows fixed help text for the journey planner in the page's web view. The HTML is inline and is
 * set after InitializeComponent has created that view from the XAML. The text changes only by
 * editing this string.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIVINIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Faq : ContentPage
    {
        public Faq()
        {
            InitializeComponent();
            var html = new HtmlWebViewSource();
            html.Html = @"<p><strong>Frequently Asked Questions</strong></p>
                                <p><span style='font-weight: 400;'>Choose a start toll and an exit toll to see the fare, distance and time of your journey. Tap the vehicle icon to change your vehicle class.</span></p>";
            web.Source = html;
        }
    }
}
