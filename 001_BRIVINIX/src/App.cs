/*
 * Starts the Xamarin.Forms app with SplashPage as its first page.
 */
using BRIVINIX.Views;
using Xamarin.Forms;

namespace BRIVINIX
{
    public class App : Application
    {
        public App()
        {
            MainPage = new SplashPage();
        }
    }
}
