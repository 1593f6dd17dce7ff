/*
 * Two-page onboarding carousel: the first page's button advances to the second, whose button marks
 * the user as not new and swaps in the main page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIVINIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingPage : CarouselPage
    {
        public OnboardingPage()
        {
            InitializeComponent();
        }

        public void onboard1_Clicked(object sender, EventArgs e)
        {
            CurrentPage = onboard2;
        }

        public void onboard2_Clicked(object sender, EventArgs e)
        {
            Application.Current.Properties["IsNew"] = "0";
            // Assigning MainPage replaces this carousel as the root page.
            Application.Current.MainPage = new MainPage();
        }
    }
}
