/*
 * Drives a toll-journey screen. Once the device position is read, nearby tolls are fetched from an
 * HTTP toll service into the origin combo box. Choosing an origin loads the destination tolls.
 * Choosing both starts three lookups: distance and duration from a directions service, a fare for
 * the current vehicle class, and the schematic items, which are laid out row by row in a grid. The
 * fields tolls, schematicMaps, Class and the user coordinates are shared state: the selection
 * handlers read whichever toll list was loaded last, the segmented control redraws or filters the
 * cached schematic items, and the vehicle pickers change Class for later fare calls. The fare and
 * distance helpers are async void and write straight to labels, so their results can arrive in any
 * order relative to each other and to the schematic fetch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using BRIVINIX.Models;
using Syncfusion.XForms.ComboBox;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using Syncfusion.XForms.PopupLayout;



namespace BRIVINIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JourneyPage : ContentPage
    {
        // Declaring variables
        double UserLat;
        /// <summary>
        /// Device latitude and longitude, filled by GetUserCurrentLocation. They stay 0 until it
        /// finishes and are sent to the GetFromToll, GetToll and GetToToll endpoints.
        /// </summary>
        double UserLong;
        /// <summary>
        /// Last toll list deserialized from the service. GetFromToll replaces it, and so does each
        /// origin selection; both selection handlers look up origin and destination coordinates by
        /// PlazaAbbre in whatever list it holds at that moment.
        /// </summary>
        public List<Toll> tolls;
        /// <summary>
        /// Schematic items of the last fetched route, kept so Handle_ValueChanged can redraw the
        /// map or filter incidents without another request. It is null until the first successful
        /// fetch.
        /// </summary>
        public List<SchematicMap> schematicMaps;
        /// <summary>
        /// Base address of the toll service. Every endpoint path is appended directly to it, so the
        /// value is expected to end with a slash.
        /// </summary>
        string URL = Environment.GetEnvironmentVariable("TOLL_API_URL") ?? "https://tollapp-api.example/api/tolls/";
        /// <summary>
        /// Composite format string with {0} for the origin and {1} for the destination, each given
        /// as "lat,long". It is read from the environment when that variable is set.
        /// </summary>
        string googleURL = Environment.GetEnvironmentVariable("DIRECTIONS_URL") ?? "https://maps.googleapis.com/maps/api/directions/json?origin={0}&destination={1}&key=YOUR_GOOGLE_MAPS_API_KEY";
        /// <summary>
        /// Vehicle class code sent to GetTollFare. It starts as "1" and is replaced by the ClassId
        /// of whichever icon or label is tapped in the vehicle popup.
        /// </summary>
        string Class = "1";
        /// <summary>
        /// Initialize form: 
        /// Call function to obtain current user's location and display list of tolls 
        /// near the user's current location
        /// </summary>
        public JourneyPage()
        {
            // InitializeComponent must run first so the named XAML controls such as comboOrigin
            // and gridSchematic exist before anything touches them.
            InitializeComponent();
            InitializeContents();
            // The continuation may run off the UI thread, so it is posted to the main thread
            // before GetFromToll binds the combo box. ContinueWith runs whether or not the
            // location task faulted; if it faulted, the coordinates keep their default 0. The task
            // returned by GetFromToll is not observed here.
            GetUserCurrentLocation().ContinueWith(t => Device.BeginInvokeOnMainThread(() => GetFromToll(UserLat, UserLong)));

        }

        /// <summary>
        /// Get user's current location
        /// </summary>
        /// <returns> </returns>
        private async Task GetUserCurrentLocation()
        {
            // Waits up to ten seconds for a position. The fields are assigned only after the await
            // completes, so the constructor's continuation sees the new values.
            var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
            UserLat = position.Latitude;
            UserLong = position.Longitude;
            return;
        }

        /// <summary>
        /// Display list of tolls near the 
        /// user's current location
        /// </summary>
        /// <param name="Loc_lat"></param>
        /// <param name="Loc_long"></param>
        /// <returns> </returns>
        private async Task GetFromToll(double Loc_lat, double Loc_long)
        {
            // Coordinates are formatted with the invariant culture so the decimal separator is
            // always a dot. For example, 3.139 and 101.6869 give a path ending in
            // GetFromToll/3.139/101.6869.
            try
            {
                //Declaring variables
                string FromURL = URL + string.Format("GetFromToll/{0}/{1}", Loc_lat.ToString(CultureInfo.InvariantCulture), Loc_long.ToString(CultureInfo.InvariantCulture));
                // A new client is created for this one request and disposed when the method
                // returns.
                using var client = new HttpClient { BaseAddress = new Uri(FromURL) };
                var response = await client.GetAsync(new Uri(FromURL));
                // A non-success status leaves comboOrigin and tolls unchanged and shows no error.
                if (response.IsSuccessStatusCode)
                {
                    var content = response.Content.ReadAsStringAsync();
                    // Reads the body by waiting on the task's Result, then replaces tolls with the
                    // deserialized list.
                    tolls = JsonConvert.DeserializeObject<List<Toll>>(content.Result);
                    // Binding the list offers these tolls as origins; picking one raises
                    // comboOrigin_SelectionChanged.
                    comboOrigin.DataSource = tolls;
                    return;
                }

            }
            catch (Exception ex)
            {
                // Any failure, network errors included, is rethrown as a plain Exception whose
                // message is the full text of the original, so callers see only the base type.
                throw new Exception(ex.ToString());
            }


        }

        /// <summary>
        /// Event triggered when user selects toll for the 'From' option,
        /// with the following functions:
        /// -Display list of tolls the user can select for the 'TO' option
        /// -Calculate distance and time between 'From' and 'To'
        /// -Calculate toll fare
        /// -Display schematic map 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void comboOrigin_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // An empty selected means nothing is chosen, which skips the destination reload
            // further down.
            var sf = (SfComboBox)sender;
            var selected = sf.SelectedValue != null ? sf.SelectedValue.ToString() : string.Empty;

            // Calculate distance and time between selected option in 'From' and 'To'
            if (comboOrigin.SelectedValue != null && comboDest.SelectedValue != null)
            {
                // This block runs before tolls is replaced below, so both abbreviations are
                // searched in the list that was bound when they were chosen.
                var FromToll = tolls.Find(x => x.PlazaAbbre == comboOrigin.SelectedValue.ToString());
                var ToToll = tolls.Find(x => x.PlazaAbbre == comboDest.SelectedValue.ToString());

                // Coordinates are joined as "lat,long", the form the directions format string
                // expects for each end.
                string FromLatLong = FromToll.Lat + "," + FromToll.Long;
                string ToLatLong = ToToll.Lat + "," + ToToll.Long;
                // CalculateDistanceTime and CalculateTollFare are not awaited, so their labels
                // update independently of the schematic request that follows.
                CalculateDistanceTime(FromLatLong, ToLatLong);
                // The grid is cleared before the new items are fetched so rows from the previous
                // route do not remain.
                gridSchematic.Children.Clear();
                //Calculate toll fare
                CalculateTollFare(comboOrigin.SelectedValue.ToString(), comboDest.SelectedValue.ToString(), Class);

                // The InvariantCulture provider applies to UserLat and UserLong, giving dot
                // separators. The path has the form GetToll/origin/destination/lat/long.
                string ToTollURL = URL + string.Format(CultureInfo.InvariantCulture, "GetToll/{0}/{1}/{2}/{3}", comboOrigin.SelectedValue.ToString(), comboDest.SelectedValue.ToString(), UserLat, UserLong);
                using var client = new HttpClient { BaseAddress = new Uri(ToTollURL) };
                HttpResponseMessage response;
                try { response = await client.GetAsync(new Uri(ToTollURL)); }
                catch (HttpRequestException) { return; } // With no network the page stays as it is.
                if (response.IsSuccessStatusCode)
                {
                    var content = response.Content.ReadAsStringAsync();
                    // Caches the route's items before drawing so a later switch of the segmented
                    // control can redraw or filter them.
                    schematicMaps = JsonConvert.DeserializeObject<List<SchematicMap>>(content.Result);
                    // Display schematic map
                    FormSchematicMap(schematicMaps);
                    // Returns the segmented control to the schematic view after a new route is
                    // drawn.
                    SegControl.SelectedSegment = 0;
                    // The scroll is queued on the main thread so it runs after this handler has
                    // finished adding rows, and it moves to the end of gridSchematic.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await svSchematic.ScrollToAsync(gridSchematic, ScrollToPosition.End, true);
                    });
                }
            }


            // Display list of tolls in 'To' for user to select based on selection from 'From',
            // also when the origin changes after a route was drawn
            if (!string.IsNullOrEmpty(selected))
            {
                // Runs for any non-empty origin, including right after the route block above. For
                // origin ORIG at 3.139, 101.6869 the path ends in GetToToll/ORIG/3.139/101.6869.
                string ToTollURL = URL + string.Format("GetToToll/{0}/{1}/{2}", comboOrigin.SelectedValue.ToString(), UserLat.ToString(CultureInfo.InvariantCulture), UserLong.ToString(CultureInfo.InvariantCulture));
                using var client = new HttpClient { BaseAddress = new Uri(ToTollURL) };
                HttpResponseMessage response;
                try { response = await client.GetAsync(new Uri(ToTollURL)); }
                catch (HttpRequestException) { return; }
                if (response.IsSuccessStatusCode)
                {
                    var content = response.Content.ReadAsStringAsync();
                    // Replaces tolls with the destination list, so later lookups in
                    // comboDest_SelectionChanged search this list for both the origin and the
                    // destination abbreviation.
                    tolls = JsonConvert.DeserializeObject<List<Toll>>(content.Result);
                    // Rebinding comboDest makes only these tolls selectable as destinations.
                    comboDest.DataSource = tolls;
                    return;
                }
            }
        }

        /// <summary>
        /// Event triggered when user selects toll for the 'To' option,
        /// with the following functions:
        /// -Calculate distance and time between 'From' and 'To'
        /// -Calculate toll fare
        /// -Display schematic map 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void comboDest_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            var sf = (SfComboBox)sender;
            var selected = sf.SelectedValue != null ? sf.SelectedValue.ToString() : string.Empty;

            // Calculate distance and time between selected option in 'From' and 'To'
            if (!string.IsNullOrEmpty(selected) && !string.IsNullOrEmpty(comboOrigin.SelectedValue?.ToString()))
            {               
                // Reached only when both a destination and an origin are selected. Coordinates for
                // both ends come from tolls, which at this point holds the list last loaded by the
                // origin handler.
                var FromToll = tolls.Find(x => x.PlazaAbbre == comboOrigin.SelectedValue.ToString());
                var ToToll = tolls.Find(x => x.PlazaAbbre == comboDest.SelectedValue.ToString());



                string FromLatLong = FromToll.Lat + "," + FromToll.Long;
                string ToLatLong = ToToll.Lat + "," + ToToll.Long;
                CalculateDistanceTime(FromLatLong, ToLatLong);
                gridSchematic.Children.Clear();
                //Calculate toll fare
                CalculateTollFare(comboOrigin.SelectedValue.ToString(), comboDest.SelectedValue.ToString(), Class);

                // Builds the same GetToll request as the origin handler, with selected as the
                // destination segment.
                string ToTollURL = URL + string.Format(CultureInfo.InvariantCulture, "GetToll/{0}/{1}/{2}/{3}", comboOrigin.SelectedValue.ToString(), selected, UserLat, UserLong);
                using var client = new HttpClient { BaseAddress = new Uri(ToTollURL) };
                HttpResponseMessage response;
                try { response = await client.GetAsync(new Uri(ToTollURL)); }
                catch (HttpRequestException) { return; }
                if (response.IsSuccessStatusCode)
                {
                    var content = response.Content.ReadAsStringAsync();
                    schematicMaps = JsonConvert.DeserializeObject<List<SchematicMap>>(content.Result);
                    // Display schematic map
                    FormSchematicMap(schematicMaps);
                    SegControl.SelectedSegment = 0;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await svSchematic.ScrollToAsync(gridSchematic, ScrollToPosition.End, true);
                    });
                    return;
                }


            }
        }

        /// <summary>
        /// Display vehicle codes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Handle_Clicked(object sender, EventArgs e)
        {
            // Shows popUpLayout. The vehicle tap handlers below dismiss it once a class is chosen.
            popUpLayout.Show();           
        }

        void Handle_Clicked_MyLocation(object sender, EventArgs e)
        {            
            // Scans the grid for the stack tagged "MyLocationlayout" in AddSchematicItem and
            // scrolls so its top edge comes into view. With no such row nothing happens, and the
            // scroll task is not awaited.
            foreach (var child in gridSchematic.Children)
            {
                if (child.StyleId == "MyLocationlayout")
                {
                    svSchematic.ScrollToAsync(0, child.Y, true);
                }
            }
                
        }


        /// <summary>
        /// Calculate toll fare
        /// </summary>
        /// <param name="From"></param>
        /// <param name="To"></param>
        /// <param name="VehicleCode"></param>
        private async void CalculateTollFare(string From, string To, string VehicleCode)
        {
            // For example, From "AAA", To "BBB" and class "1" give the path GetTollFare/AAA/BBB/1.
            string TollFareURL = URL + string.Format("GetTollFare/{0}/{1}/{2}", From, To, VehicleCode);
            using var client = new HttpClient { BaseAddress = new Uri(TollFareURL) };
            HttpResponseMessage response;
            try { response = await client.GetAsync(new Uri(TollFareURL)); }
            catch (HttpRequestException) { return; }
            if (response.IsSuccessStatusCode)
            {
                var content = response.Content.ReadAsStringAsync();
                if (!string.IsNullOrEmpty(content.Result))
                {                    
                    // The body is shown as-is after "RM", so a body of 5.60 shows "RM 5.60". An
                    // empty body shows "N/A"; a failed status or a network error leaves the label
                    // as it was.
                    lblTollfareResult.Text = "RM " + content.Result;
                }
                else
                {                    
                    lblTollfareResult.Text = "N/A";
                }
            }
        }

        private async void CalculateDistanceTime(string FromLatLong, string ToLatLong)
        {
            using HttpClient httpClient = new HttpClient();
            // Fills the origin and destination slots: "3.1,101.6" and "2.9,101.7" give
            // origin=3.1,101.6&destination=2.9,101.7 in the query.
            var DistanceUrl = string.Format(googleURL, FromLatLong, ToLatLong);
            // BaseAddress takes the unformatted template, but the request itself uses the absolute
            // DistanceUrl.
            httpClient.BaseAddress = new Uri(googleURL);
            HttpResponseMessage response;
            try { response = await httpClient.GetAsync(new Uri(DistanceUrl)); }
            catch (HttpRequestException) { return; }
            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();
                JObject contentDistance =  JObject.Parse(responseString);
                // Only the first route and its first leg are read, and only the text forms of
                // distance and duration; with no route both are null and the labels stay as they are.
                JToken distanceData = contentDistance.SelectToken("routes[0].legs[0].distance.text");
                JToken durationData = contentDistance.SelectToken("routes[0].legs[0].duration.text");
                if (distanceData != null)
                {
                    lblDistanceResult.Text = distanceData.ToString();
                }
                if (durationData != null)
                {
                    // Shortens the unit words by plain substring replacement, so "2 hours 15 mins"
                    // becomes "2 h 15 m". A singular "1 hour 1 min" is left unchanged because
                    // neither plural word appears in it.
                    lblTimeResult.Text = durationData.ToString().Replace("hours","h").Replace("mins","m");
                }
            }
           
        }


        /// <summary>
        /// Display each individual items in schematic map
        /// </summary>
        /// <param name="schematicItem"></param>
        /// <param name="currentIndex"></param>
        /// <param name="imageFileName"></param>
        private void AddSchematicItem(SchematicMap schematicItem, int currentIndex, string imageFileName)
        {
            // Builds one grid row at currentIndex. Column 0 holds the name and KM labels, column 1
            // the track image with the icon on top, and column 2 the side panel used for incidents
            // and the user's position.
            var ItemLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,

            };

            // CCTV items get no name label; every other type shows TollName in bold above the KM
            // line.
            if (schematicItem.Type != "CCTV")
            {
                var Tollname = new Label
                {
                    Text = schematicItem.TollName,
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                ItemLayout.Children.Add(Tollname);
            }

            decimal kmLocation = default(decimal);
            if (!string.IsNullOrEmpty(schematicItem.KMLocation))
            {
                // The KM value is rounded to one decimal, so "12.345" shows as KM12.3. An empty or
                // null KMLocation shows KM0. The service writes it with a decimal point.
                kmLocation = decimal.Round(Convert.ToDecimal(schematicItem.KMLocation.Trim(), CultureInfo.InvariantCulture), 1);
            }
            // The text reads, for example, "CCTV - KM12.3". decimal.Round rounds halves to even by
            // default, so 12.25 becomes 12.2 and 12.35 becomes 12.4.
            var Type = new Label
            {
                Text = string.Format("{0} - KM{1}", schematicItem.Type, kmLocation.ToString()),
                TextColor = Color.Black,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            // ItemLayout is placed in the grid only in the final else branch, so Incident and
            // MyLocation rows show neither the name nor the KM label.
            ItemLayout.Children.Add(Type);


            // Path.png goes into column 1 of every row, so consecutive rows form a continuous
            // track that the icons sit on.
            var path = new Image
            {
                Source = "Path.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center

            };
            path.WidthRequest = path.Width;
            path.HeightRequest = path.Height;

            var image = new Image
            {
                Source = imageFileName,
            };
            // Every non-CCTV icon is drawn at half scale, while CCTV icons keep full size.
            if (schematicItem.Type != "CCTV")
            {
                image.ScaleX = 0.5;
                image.ScaleY = 0.5;
            }
            // Incident icons keep their natural height; every other icon is requested at 100 units
            // tall.
            if (schematicItem.Type != "Incident")
            {
                image.HeightRequest = 100;
            }
            image.HorizontalOptions = LayoutOptions.Center;
            image.VerticalOptions = LayoutOptions.Center;
            // ClassId carries the item's Filename. For CCTV icons the tap handler reads it back
            // and passes it to CameraPage.
            image.ClassId = schematicItem.Filename;
            if (schematicItem.Type == "CCTV")
            {
                // Only CCTV icons get a tap recognizer.
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += OnTapGestureRecognizerTapped_Camera;
                image.GestureRecognizers.Add(tapGestureRecognizer);
            }
            if (schematicItem.Type == "Incident")
            {
                // Incident rows put the icon and the IncidentType text side by side on a grey
                // panel in column 2, beside the track in column 1.
                var ItemLayoutIncident = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.FromHex("#F1F1F2"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,                   
                    Padding = new Thickness(0, 0, 10, 0),
                    Margin = new Thickness(0, 0, 10, 0)
                };

                var labelIncident = new Label
                {
                    Text = string.Format("{0}", schematicItem.IncidentType),
                    TextColor = Color.Black,
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };


                ItemLayoutIncident.Children.Add(image);
                ItemLayoutIncident.Children.Add(labelIncident);

                gridSchematic.Children.Add(path, 1, currentIndex);
                gridSchematic.Children.Add(ItemLayoutIncident, 2, currentIndex);


            }
            else if (schematicItem.Type == "MyLocation")
            {

                // Handle_Clicked_MyLocation finds this row by the StyleId "MyLocationlayout";
                // changing the value in one place requires changing it in the other.
                var ItemLayoutCurrentLocation = new StackLayout
                {
                    StyleId = "MyLocationlayout",
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0, 0, 10, 0),
                    Margin = new Thickness(0, 0, 10, 0)
                };
                var labelCurrentLocation = new Label
                {
                    StyleId = "labelMyLocation",
                    Text = "You are here",                   
                    FontSize = 10,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };

               
                // The label is added before the icon, so "You are here" sits to the left of the
                // marker.
                ItemLayoutCurrentLocation.Children.Add(labelCurrentLocation);
                ItemLayoutCurrentLocation.Children.Add(image);

                

              
                gridSchematic.Children.Add(path, 1, currentIndex);
                gridSchematic.Children.Add(ItemLayoutCurrentLocation, 2, currentIndex);
               
            }
            else
            {

                // All other types, CCTV included: labels go in column 0, and the track and icon
                // overlap in the same cell of column 1.
                gridSchematic.Children.Add(ItemLayout, 0, currentIndex);
                gridSchematic.Children.Add(path, 1, currentIndex);
                gridSchematic.Children.Add(image, 1, currentIndex);
            }
           
            // Runs for every item drawn, so any drawn map shows the my-location button and hides
            // EnterTollLayout.
            btnMylocation.IsVisible = true;
            EnterTollLayout.IsVisible = false;
        }

        /// <summary>
        /// Event triggered when user selects the vehicle code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTapGestureRecognizerTapped(object sender, EventArgs e)
        {
            // The sender's ClassId, for example "2", becomes the shared Class used by every later
            // fare request.
            var VehicleIcon = (Xamarin.Forms.Image)sender;
            Class = VehicleIcon.ClassId;
            //Calculate toll fare for new vehicle code selected
            if (comboOrigin.SelectedValue != null && comboDest.SelectedValue != null)
            {
                // The fare is recalculated right away only when both ends are chosen; otherwise
                // the new class applies to the next route selection.
                CalculateTollFare(comboOrigin.SelectedValue.ToString(), comboDest.SelectedValue.ToString(), Class);
            }

            // Codes "1" to "14" each choose a button icon. Any other code still changes Class but
            // leaves btnVehicle as it was. Every comparison runs, but at most one can match.
            if (VehicleIcon.ClassId == "1")
            {
                btnVehicle.Source = "carsuv.png";
            }
            if (VehicleIcon.ClassId == "2")
            {
                btnVehicle.Source = "truck.png";
            }
            if (VehicleIcon.ClassId == "3")
            {
                btnVehicle.Source = "van.png";
            }
            if (VehicleIcon.ClassId == "4")
            {
                btnVehicle.Source = "minibus.png";
            }
            if (VehicleIcon.ClassId == "5")
            {
                btnVehicle.Source = "twoaxlelorry.png";
            }
            if (VehicleIcon.ClassId == "6")
            {
                btnVehicle.Source = "threeaxlelorry.png";
            }
            if (VehicleIcon.ClassId == "7")
            {
                btnVehicle.Source = "taxi.png";
            }
            if (VehicleIcon.ClassId == "8")
            {
                btnVehicle.Source = "cartowingtrailer.png";
            }
            if (VehicleIcon.ClassId == "9")
            {
                btnVehicle.Source = "cartowingcaravan.png";
            }
            if (VehicleIcon.ClassId == "10")
            {
                btnVehicle.Source = "motorcycle.png";
            }
            if (VehicleIcon.ClassId == "11")
            {
                btnVehicle.Source = "fouraxlelorry.png";
            }
            if (VehicleIcon.ClassId == "12")
            {
                btnVehicle.Source = "fiveaxlelorry.png";
            }
            if (VehicleIcon.ClassId == "13")
            {
                btnVehicle.Source = "twoaxlebus.png";
            }
            if (VehicleIcon.ClassId == "14")
            {
                btnVehicle.Source = "threeaxlebus.png";
            }

            // Closes the popup and puts the segmented control back on the schematic view.
            popUpLayout.Dismiss();
            SegControl.SelectedSegment = 0;

        }

        private void OnTapGestureRecognizerTapped_Label(object sender, EventArgs e)
        {
            // Same as the icon handler but for a Label sender; unlike that handler, this one does
            // not reset SegControl.
            var VehicleLabel = (Xamarin.Forms.Label)sender;
            Class = VehicleLabel.ClassId;
            //Calculate toll fare for new vehicle code selected
            if (comboOrigin.SelectedValue != null && comboDest.SelectedValue != null)
            {
                CalculateTollFare(comboOrigin.SelectedValue.ToString(), comboDest.SelectedValue.ToString(), Class);
            }
            // Same code-to-icon table as in OnTapGestureRecognizerTapped; a change to one table
            // must be copied to the other.
            if (VehicleLabel.ClassId == "1")
            {
                btnVehicle.Source = "carsuv.png";
            }
            if (VehicleLabel.ClassId == "2")
            {
                btnVehicle.Source = "truck.png";
            }
            if (VehicleLabel.ClassId == "3")
            {
                btnVehicle.Source = "van.png";
            }
            if (VehicleLabel.ClassId == "4")
            {
                btnVehicle.Source = "minibus.png";
            }
            if (VehicleLabel.ClassId == "5")
            {
                btnVehicle.Source = "twoaxlelorry.png";
            }
            if (VehicleLabel.ClassId == "6")
            {
                btnVehicle.Source = "threeaxlelorry.png";
            }
            if (VehicleLabel.ClassId == "7")
            {
                btnVehicle.Source = "taxi.png";
            }
            if (VehicleLabel.ClassId == "8")
            {
                btnVehicle.Source = "cartowingtrailer.png";
            }
            if (VehicleLabel.ClassId == "9")
            {
                btnVehicle.Source = "cartowingcaravan.png";
            }
            if (VehicleLabel.ClassId == "10")
            {
                btnVehicle.Source = "motorcycle.png";
            }
            if (VehicleLabel.ClassId == "11")
            {
                btnVehicle.Source = "fouraxlelorry.png";
            }
            if (VehicleLabel.ClassId == "12")
            {
                btnVehicle.Source = "fiveaxlelorry.png";
            }
            if (VehicleLabel.ClassId == "13")
            {
                btnVehicle.Source = "twoaxlebus.png";
            }
            if (VehicleLabel.ClassId == "14")
            {
                btnVehicle.Source = "threeaxlebus.png";
            }

            popUpLayout.Dismiss();

        }

        /// <summary>
        /// Event triggered when user selects the camera icon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTapGestureRecognizerTapped_Camera(object sender, EventArgs e)
        {
            // Navigate to CameraPage and pass filename through parameter
            var VmsImage = (Image)sender;
            // The ClassId was set from the item's Filename in AddSchematicItem and is passed to
            // CameraPage's constructor. The navigation is pushed without awaiting.
            var filename = VmsImage.ClassId;
            Navigation.PushAsync(new CameraPage(filename));
        }

        void Handle_ValueChanged(object sender, SegmentedControl.FormsPlugin.Abstractions.ValueChangedEventArgs e)
        {

            // NewValue is the selected segment index; only 0 and 1 are handled, and any other
            // value does nothing.
            switch (e.NewValue)
            {
                case 0:
                    // Show Schematic Map
                    {

                        // Segment 0 clears the grid, hides the incident views and rebuilds the
                        // schematic from the cached schematicMaps. With no route fetched yet, the
                        // grid stays empty.
                        EnterTollLayout.IsVisible = true;
                        gridSchematic.Children.Clear();
                        imgOops.IsVisible = false;
                        IncidentList.IsVisible = false;
                        if (schematicMaps != null)
                        {
                            FormSchematicMap(schematicMaps);
                        }
                        break;
                    }
                case 1:
                    // Show Incidents
                    {

                        // Segment 1 empties the grid and shows the incident list built from the
                        // cached items whose Type is "Incident".
                        EnterTollLayout.IsVisible = false;
                        gridSchematic.Children.Clear();
                        IncidentList.IsVisible = true;
                        imgOops.IsVisible = true;
                        if (schematicMaps != null)
                        {
                            var IncidentListdata = schematicMaps.FindAll(s => s.Type.Equals("Incident"));
                           
                                if (IncidentListdata.Count > 0)
                                {
                                    foreach (var incident in IncidentListdata)
                                    {
                                        if (incident.IncidentTypeCode == "A" || incident.IncidentTypeCode == "C" || incident.IncidentTypeCode == "K" || incident.IncidentTypeCode == "L" || incident.IncidentTypeCode == "M")
                                        {
                                            incident.Filename = "Accident.png";
                                        }
                                        if (incident.IncidentTypeCode == "B" || incident.IncidentTypeCode == "G" || incident.IncidentTypeCode == "H" || incident.IncidentTypeCode == "J")
                                        {
                                            incident.Filename = "Roadwork.png";
                                        }
                                        if (incident.IncidentTypeCode == "D" || incident.IncidentTypeCode == "E" || incident.IncidentTypeCode == "F")
                                        {
                                            incident.Filename = "incident.png";
                                        }
                                        if (incident.IncidentTypeCode == "I" || incident.IncidentTypeCode == "N")
                                        {
                                            incident.Filename = "traffic.png";
                                        }

                                    }


                                }                         
                                // The list is bound even when no incidents were found, in which
                                // case it shows no rows.
                                IncidentList.ItemsSource = IncidentListdata;
                        }                       
                        // The my-location button is hidden while incidents are shown;
                        // AddSchematicItem shows it again when the map is redrawn.
                        btnMylocation.IsVisible = false;
                        break;

                    }
            }
        }



        /// <summary>
        /// Event triggered when user selects the phone icon
        /// to call the hotline
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void HandleCallTapped(object sender, System.EventArgs e)
        {
            // Opens a tel: URI, which hands the number to the platform's dialer.
            Device.OpenUri(new Uri("tel:1800000000"));
        }
    }
}
