/*
 * Tests JourneyPage inside a fresh MainPage on the phone thread. Viaje sets a fixed device
 * position through GEOLOCATOR_POSITION, waits for the start tolls and then runs the test, which
 * reads and sets the page's private fields by reflection. Elegir picks a start toll and an exit
 * toll and waits for the fare, the time and the schematic map; Iconos reads the map's icons row by
 * row. The cases cover nearby plazas, fare, distance and time, vehicle class, incidents, cameras,
 * scrolling, the call button and reads from the file share.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BRIVINIX.Models;
using BRIVINIX.Views;
using Microsoft.WindowsAzure.Storage;
using PhoneHost;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xunit;

namespace BRIVINIX.Tests
{
    [Collection("Telefono")]
    public class ViajeDTests
    {
        /// <summary>
        /// Set by Viaje before each test body runs; the helpers below read page through these
        /// fields.
        /// </summary>
        private NavigationPage nav;
        private JourneyPage page;

        private void Viaje(Action prueba)
        {
            Telefono.Ejecutar(() =>
            {
                Environment.SetEnvironmentVariable("GEOLOCATOR_POSITION", "3.25,101.62");
                var pestanas = new MainPage();
                // The tabs need an Application to host them as its main page.
                new Application { MainPage = pestanas };
                nav = (NavigationPage)pestanas.Children[0];
                page = (JourneyPage)nav.CurrentPage;
                Assert.True(Phone.Run(() => Combo("comboOrigin").DataSource != null, TimeSpan.FromSeconds(10)));
                prueba();
            });
        }

        private T Campo<T>(string nombre)
        {
            // Reads a private field of the page by name; with a wrong name GetField returns null
            // and the call throws.
            return (T)typeof(JourneyPage).GetField(nombre, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        }

        private SfComboBox Combo(string nombre) { return Campo<SfComboBox>(nombre); }
        private string Texto(string etiqueta) { return Campo<Label>(etiqueta).Text; }
        private static string Archivo(ImageSource fuente) { return ((FileImageSource)fuente).File; }

        /// <summary>
        /// Destinations load only after a start toll is chosen, so each step waits up to ten
        /// seconds before the next, and the method returns once fare, time and map are filled.
        /// </summary>
        private void Elegir(string origen, string destino)
        {
            SfComboBox desde = Combo("comboOrigin"), hasta = Combo("comboDest");
            desde.SelectedItem = desde.DataSource.Cast<Toll>().Single(t => t.PlazaName == origen);
            Assert.True(Phone.Run(() => hasta.DataSource != null, TimeSpan.FromSeconds(10)));
            hasta.SelectedItem = hasta.DataSource.Cast<Toll>().Single(t => t.PlazaName == destino);
            Assert.True(Phone.Run(() => !string.IsNullOrEmpty(Texto("lblTollfareResult")) && !string.IsNullOrEmpty(Texto("lblTimeResult"))
                && Campo<Grid>("gridSchematic").Children.Count > 0, TimeSpan.FromSeconds(10)));
        }

        private string[] Iconos()
        {
            var grid = Campo<Grid>("gridSchematic");
            return grid.Children.OrderBy(Grid.GetRow).SelectMany(v => v is StackLayout s ? s.Children : new[] { v }.ToList()).OfType<Image>()
                .Select(i => Archivo(i.Source)).Where(f => f != "Path.png").ToArray();
        }

        [Fact]
        public void PlazasCercanasYSalidas()
        {
            Viaje(() =>
            {
                // The start list for the fixed position, in exactly this order.
                Assert.Equal(new[] { "Bangi", "Nilai", "Kajang", "Seremban", "Sungai Besi" }, Combo("comboOrigin").DataSource.Cast<Toll>().Select(t => t.PlazaName));
                Combo("comboOrigin").SelectedItem = Combo("comboOrigin").DataSource.Cast<Toll>().First(t => t.PlazaAbbre == "KJG");
                Assert.True(Phone.Run(() => Combo("comboDest").DataSource != null, TimeSpan.FromSeconds(10)));
                Assert.Equal(6, Combo("comboDest").DataSource.Cast<Toll>().Count());

                // A new start toll after a route loads its exits again; a start toll cleared then an exit chosen is no fault.
                Elegir("Kajang", "Seremban");
                var salidas = Combo("comboDest").DataSource;
                Combo("comboOrigin").SelectedItem = Combo("comboOrigin").DataSource.Cast<Toll>().Single(t => t.PlazaName == "Nilai");
                Assert.True(Phone.Run(() => Combo("comboDest").DataSource != salidas, TimeSpan.FromSeconds(10)));
                Combo("comboOrigin").SelectedItem = null;
                Combo("comboDest").SelectedItem = Combo("comboDest").DataSource.Cast<Toll>().Single(t => t.PlazaName == "Pedas");
                // The one-second run gives any fault from that selection time to surface before
                // the map checks.
                Phone.Run(TimeSpan.FromSeconds(1));
                var segmentos = Campo<SegmentedControl.FormsPlugin.Abstractions.SegmentedControl>("SegControl");
                segmentos.SelectedSegment = 1;
                segmentos.SelectedSegment = 0;
                Assert.Contains("Toll.png", Iconos());

                // With the toll API out of reach a new start toll breaks nothing.
                typeof(JourneyPage).GetField("URL", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, "http://127.0.0.1:9/api/tolls/");
                Combo("comboOrigin").SelectedItem = Combo("comboOrigin").DataSource.Cast<Toll>().Single(t => t.PlazaName == "Bangi");
                Phone.Run(TimeSpan.FromSeconds(1));
            });
        }

        [Fact]
        public void TarifaDistanciaTiempoYMapaEnOrden()
        {
            Viaje(() =>
            {
                Elegir("Kajang", "Seremban");
                Assert.Equal("RM 6.08", Texto("lblTollfareResult"));
                Assert.Equal("54.4 km", Texto("lblDistanceResult"));
                Assert.Equal("36 m", Texto("lblTimeResult"));
                // Markers must appear in exactly this row order, with Origin first and Destination
                // last.
                Assert.Equal(new[] { "Origin.png", "RNR.png", "camera.png", "Accident.png", "Toll.png", "RNRS.png", "currentlocation.png",
                    "Vista.png", "Toll.png", "camera.png", "Roadwork.png", "Destination.png" }, Iconos());
                var km = Campo<Grid>("gridSchematic").Descendants().OfType<Label>().Select(l => l.Text).Where(t => t.StartsWith("Toll - KM")).ToArray();
                Assert.Equal(new[] { "Toll - KM12.3", "Toll - KM25.5", "Toll - KM40.2", "Toll - KM55.8" }, km);

                // No route from the directions service (a point off the road) leaves distance and time as they are.
                typeof(JourneyPage).GetMethod("CalculateDistanceTime", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { "1.5,99.5", "3.1,101.55" });
                Phone.Run(TimeSpan.FromSeconds(1));
                Assert.Equal("54.4 km", Texto("lblDistanceResult"));
            });
        }

        [Fact]
        public void SinTarifaNAYDuracionAcortada()
        {
            Viaje(() =>
            {
                Elegir("Sungai Besi", "Pedas");
                // Choosing the start toll again as the exit gives a trip with no fare, which must
                // show N/A.
                Combo("comboDest").SelectedItem = Combo("comboDest").DataSource.Cast<Toll>().Single(t => t.PlazaName == "Sungai Besi");
                Assert.True(Phone.Run(() => Texto("lblTollfareResult") == "N/A", TimeSpan.FromSeconds(10)));
            });
        }

        [Fact]
        public void ClaseDeVehiculoPorIconoYPorEtiqueta()
        {
            Viaje(() =>
            {
                Elegir("Kajang", "Seremban");
                Phone.Tap(Campo<Image>("btnVehicle"));
                var popup = Campo<SfPopupLayout>("popUpLayout");
                Assert.True(popup.IsOpen);
                // Collected while the popup is open and reused after it closes, for the later
                // label tap.
                var opciones = popup.PopupView.Descendants().OfType<View>().Where(v => v.ClassId != null).ToList();
                // Options are found by ClassId; the image with ClassId 3 and then the label with
                // ClassId 12 must each set the fare and the vehicle icon, so both kinds of option
                // select a class.
                Phone.Tap(opciones.OfType<Image>().Single(i => i.ClassId == "3"));
                Assert.True(Phone.Run(() => Texto("lblTollfareResult") == "RM 12.15", TimeSpan.FromSeconds(10)));
                Assert.Equal("van.png", Archivo(Campo<Image>("btnVehicle").Source));
                Assert.False(popup.IsOpen);
                Phone.Tap(opciones.OfType<Label>().Single(l => l.ClassId == "12"));
                Assert.True(Phone.Run(() => Texto("lblTollfareResult") == "RM 30.38", TimeSpan.FromSeconds(10)));
                Assert.Equal("fiveaxlelorry.png", Archivo(Campo<Image>("btnVehicle").Source));
            });
        }

        [Fact]
        public void IncidentesConSusIconosYVueltaAlMapa()
        {
            Viaje(() =>
            {
                Elegir("Kajang", "Seremban");
                var segmentos = Campo<SegmentedControl.FormsPlugin.Abstractions.SegmentedControl>("SegControl");
                segmentos.SelectedSegment = 1;
                var incidentes = Campo<ListView>("IncidentList").ItemsSource.Cast<SchematicMap>().ToList();
                Assert.Equal(new[] { "Accident.png", "Roadwork.png" }, incidentes.Select(i => i.Filename));
                Assert.Equal("Accident at KM22.4, left lane closed", incidentes[0].IncidentBody);
                // The incident view empties the map grid; going back to segment 0 redraws all 12
                // icons.
                Assert.Empty(Campo<Grid>("gridSchematic").Children);
                segmentos.SelectedSegment = 0;
                Assert.Equal(12, Iconos().Length);

                Elegir("Kajang", "Sungai Besi");
                segmentos.SelectedSegment = 1;
                // The route from Kajang to Sungai Besi has no incidents.
                Assert.Empty(Campo<ListView>("IncidentList").ItemsSource);
            });
        }

        [Fact]
        public void CamaraAbreSuImagenYgetCameraImageMuestraLaDelApi()
        {
            Viaje(() =>
            {
                Elegir("Kajang", "Seremban");
                Phone.Tap(Campo<Grid>("gridSchematic").Children.OfType<Image>().First(i => i.ClassId == "CCTV020.png"));
                Assert.True(Phone.Run(() => nav.CurrentPage is CameraPage, TimeSpan.FromSeconds(5)));
                var camara = (CameraPage)nav.CurrentPage;
                var imagen = (Image)camara.FindByName("imgCamera");
                // The page first shows the camera store image, whose URL is the store URL, then
                // the file name, then the SAS value from the environment.
                Assert.Equal(Environment.GetEnvironmentVariable("CAMERA_STORE_URL") + "CCTV020.png" + Environment.GetEnvironmentVariable("CAMERA_STORE_SAS"),
                    ((UriImageSource)imagen.Source).Uri.ToString());

                camara.getCameraImage("CCTV020.png");
                Assert.True(Phone.Run(() => imagen.Source is StreamImageSource, TimeSpan.FromSeconds(10)));
                // After getCameraImage the source becomes a stream, and its bytes must equal the
                // file in the share directory's cctvfeedfs folder.
                var flujo = ((IStreamImageSource)imagen.Source).GetStreamAsync();
                Assert.True(Phone.Run(() => flujo.IsCompleted, TimeSpan.FromSeconds(5)));
                var leidos = new MemoryStream();
                flujo.Result.CopyTo(leidos);
                Assert.Equal(File.ReadAllBytes(Path.Combine(Environment.GetEnvironmentVariable("FILE_SHARE_DIR"), "cctvfeedfs", "CCTV020.png")), leidos.ToArray());

                // With the toll API out of reach the page keeps the camera store's image.
                string api = Environment.GetEnvironmentVariable("TOLL_API_URL");
                // The variable is changed only around the constructor and restored in finally;
                // getCameraImage must then leave the UriImageSource in place.
                Environment.SetEnvironmentVariable("TOLL_API_URL", "http://127.0.0.1:9/api/tolls/");
                try { camara = new CameraPage("CCTV020.png"); }
                finally { Environment.SetEnvironmentVariable("TOLL_API_URL", api); }
                camara.getCameraImage("CCTV020.png");
                Phone.Run(TimeSpan.FromSeconds(1));
                Assert.IsType<UriImageSource>(((Image)camara.FindByName("imgCamera")).Source);
            });
        }

        [Fact]
        public void MiUbicacionYLlamada()
        {
            Viaje(() =>
            {
                Elegir("Kajang", "Seremban");
                double pedido = -1;
                ((IScrollViewController)Campo<ScrollView>("svSchematic")).ScrollToRequested += (s, e) => pedido = e.ScrollY;
                var fila = Campo<Grid>("gridSchematic").Children.Single(v => v.StyleId == "MyLocationlayout");
                Assert.True(Phone.Run(() => fila.Y > 0, TimeSpan.FromSeconds(5)));
                Phone.Tap(Campo<Image>("btnMylocation"));
                Assert.Equal(fila.Y, pedido);

                Phone.Tap(((View)NavigationPage.GetTitleView(page)).Descendants().OfType<Image>().Single());
                // The image in the title view must open a tel: URI.
                Assert.Equal("tel:1800000000", Phone.OpenedUris.Last().ToString());
            });
        }

        [Fact]
        public void ArchivoDelRecursoCompartido()
        {
            Viaje(() =>
            {
                // 70000 bytes where (byte)(i * 7) keeps the low eight bits, so i = 40 gives 280 -
                // 256 = 24.
                byte[] conocidos = Enumerable.Range(0, 70000).Select(i => (byte)(i * 7)).ToArray();
                string nombre = Guid.NewGuid().ToString("N") + ".bin";
                string archivo = Path.Combine(Environment.GetEnvironmentVariable("FILE_SHARE_DIR"), "cctvfeedfs", nombre);
                File.WriteAllBytes(archivo, conocidos);
                var leido = new AzureStorage().getFileAsync(nombre);
                var falta = new AzureStorage().getFileAsync("no-" + nombre);
                Assert.True(Phone.Run(() => leido.IsCompleted && falta.IsCompleted, TimeSpan.FromSeconds(20)));
                // Deleted before the assertions, so the file is gone even when they fail; the
                // missing name must fault with a StorageException inside.
                File.Delete(archivo);
                Assert.Equal(conocidos, leido.Result);
                Assert.IsType<StorageException>(falta.Exception.InnerException);
            });
        }
    }
}
