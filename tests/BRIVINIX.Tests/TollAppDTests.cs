/*
 * Runs Xamarin.Forms App instances through Telefono.Ejecutar, on a thread of their own with the
 * phone started, and drives them through Phone taps and waits. It checks the splash and then the
 * first page, the onboarding flow and its stored IsNew property, the pages opened from the
 * settings list, and the title tap on the site page.
 */
using System;
using System.IO;
using System.Linq;
using BRIVINIX.Views;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

namespace BRIVINIX.Tests
{
    [Collection("Telefono")]
    public class TollAppDTests
    {
        public TollAppDTests()
        {
            // A properties file in a new temp folder per test means no saved IsNew, so each test
            // starts as a first run.
            Phone.PropertiesFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Properties.json");
        }

        private static T Vista<T>(Page page, string nombre) where T : Element
        {
            return (T)page.FindByName(nombre);
        }

        /// <summary>
        /// Checks that the splash image is Splash1.jpg or Splash2.jpg, then waits up to ten seconds
        /// for the main page to become the expected type.
        /// </summary>
        private static App Arrancar(Type esperada)
        {
            var app = new App();
            Assert.Matches("^Splash[12].jpg$", ((FileImageSource)Vista<Image>(app.MainPage, "SplansImg").Source).File);
            Assert.True(Phone.Run(() => esperada.IsInstanceOfType(app.MainPage), TimeSpan.FromSeconds(10)));
            return app;
        }

        [Fact]
        public void PrimeraVezMuestraLaBienvenida()
        {
            Telefono.Ejecutar(() =>
            {
                Arrancar(typeof(OnboardingPage));
            });
        }

        [Fact]
        public void BienvenidaGuardaIsNewYLaSiguienteVezAbreMainPage()
        {
            Telefono.Ejecutar(() =>
            {
                var app = Arrancar(typeof(OnboardingPage));
                var onboarding = (OnboardingPage)app.MainPage;
                Phone.Tap(onboarding.Children[0].Descendants().OfType<Button>().Single());
                Assert.Same(onboarding.Children[1], onboarding.CurrentPage);
                Phone.Tap(onboarding.Children[1].Descendants().OfType<Button>().Single());
                Assert.IsType<MainPage>(app.MainPage);
                app.SavePropertiesAsync().Wait();

                Assert.IsType<MainPage>(Arrancar(typeof(MainPage)).MainPage);
                Assert.Equal("0", new App().Properties["IsNew"]);
            });
        }

        [Fact]
        public void CadaFilaDeAjustesAbreSuPagina()
        {
            Telefono.Ejecutar(() =>
            {
                var ajustes = (NavigationPage)new MainPage().Children[2];
                var lista = Vista<ListView>(ajustes.CurrentPage, "btnList");
                var paginas = new[] { typeof(aboutus), typeof(Contact), typeof(Privacy), typeof(Term) };
                // Row i must open paginas[i]; popping without animation and waiting for AboutPage
                // returns the stack to the list before the next tap.
                for (int i = 0; i < paginas.Length; i++)
                {
                    Phone.Tap(lista, i);
                    Phone.Run(() => ajustes.CurrentPage.GetType() == paginas[i], TimeSpan.FromSeconds(2));
                    Assert.IsType(paginas[i], ajustes.CurrentPage);
                    ajustes.PopAsync(false);
                    Phone.Run(() => ajustes.CurrentPage is AboutPage, TimeSpan.FromSeconds(2));
                }
                Assert.Contains("Personal Information", ((HtmlWebViewSource)Vista<WebView>(new Privacy(), "web").Source).Html);
                Assert.Contains("Site Usage Agreement", ((HtmlWebViewSource)Vista<WebView>(new Term(), "web").Source).Html);
            });
        }

        [Fact]
        public void TocarElTituloRecargaElSitio()
        {
            Telefono.Ejecutar(() =>
            {
                var pagina = (SolraVelPage)((NavigationPage)new MainPage().Children[1]).CurrentPage;
                var web = Vista<WebView>(pagina, "wvSolravel");
                WebViewSource antes = web.Source;
                // Tapping the title label must set a new source object that points at the site,
                // not keep the old one.
                Phone.Tap(((View)NavigationPage.GetTitleView(pagina)).Descendants().OfType<Label>().Single());
                Assert.NotSame(antes, web.Source);
                Assert.Equal("https://rewards.example/", ((UrlWebViewSource)web.Source).Url);
            });
        }
    }
}
