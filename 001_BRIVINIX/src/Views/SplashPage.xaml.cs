/*
 * Shows one of two splash images at random, then after three seconds replaces the app's main page
 * with onboarding or the main page, chosen by the stored "IsNew" flag.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIVINIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();

            Random r = new Random();
            // The upper bound is exclusive, so rand is 1 or 2, giving "Splash1.jpg" or
            // "Splash2.jpg".
            int rand = r.Next(1, 3);
            string imageName = "Splash" + rand.ToString() + ".jpg";
            SplansImg.Source = imageName;

            // Starting the wait as a separate task lets the constructor return and the page render
            // instead of blocking for three seconds.
            var task = new Task(async () => { await loadSplashScreen(); }); task.Start();
        }

        public async Task loadSplashScreen()
        {
            await Task.Delay(3000);
            // A missing flag is seeded with "1", so the check below routes to onboarding.
            if (!Application.Current.Properties.ContainsKey("IsNew"))
            {
                Application.Current.Properties.Add("IsNew", "1");
            }

            if ((string)Application.Current.Properties["IsNew"] == "1")
            {
                // This code runs on a thread-pool thread, so the page swap is posted to the UI
                // thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new OnboardingPage();
                });

            }
            else
            {
                // Reached when the stored flag holds any value other than "1".
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new MainPage();

                });
            }
        }
    }
}
