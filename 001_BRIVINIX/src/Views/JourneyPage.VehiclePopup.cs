/*
 * Builds the vehicle-type picker shown in the journey page's popup. A static table pairs each
 * image file with a display name, and the content template turns each pair into a tappable grid
 * row. InitializeContents assigns this template, a header template and an incident item template
 * to their views. The image and label in a row carry the same ClassId, the one-based position in
 * the table, so either tap gives its handler the same vehicle number. The grid is registered by
 * name in its own name scope, so it can be looked up by name from the templated layout.
 */
using System.Globalization;
using BRIVINIX.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using Plugin.Geolocator;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BRIVINIX.Views
{
    public partial class JourneyPage : ContentPage
    {
        /// <summary>
        /// Each entry is {image file, label text}. The order sets both the grid row and the
        /// ClassId, so the first entry gets "1" and the last gets "14".
        /// </summary>
        private static readonly string[][] VehicleTypes =
        {
            new[] { "carsuv1.png", "Car/SUV/MPV" },
            new[] { "truck1.png", "Pick-up truck" },
            new[] { "van1.png", "Van" },
            new[] { "minibus1.png", "Minibus" },
            new[] { "twoaxlelorry1.png", "2-axle lorry" },
            new[] { "threeaxlelorry1.png", "3-axle lorry" },
            new[] { "taxi1.png", "Taxi" },
            new[] { "cartowingtrailer1.png", "Car towing trailer/car" },
            new[] { "cartowingcaravan1.png", "Car towing caravan" },
            new[] { "motorcycle1.png", "Motorcycle" },
            new[] { "fouraxlelorry1.png", "4-axle lorry" },
            new[] { "fiveaxlelorry1.png", "5-axle lorry" },
            new[] { "twoaxlebus1.png", "2-axle bus" },
            new[] { "threeaxlebus1.png", "3-axle bus" }
        };

        /// <summary>
        /// Joins the templates to the views that show them: the incident rows and the vehicle popup.
        /// </summary>
        private void InitializeContents()
        {
            IncidentList.ItemTemplate = CreateIncidentItemTemplate();
            popUpLayout.PopupView.HeaderTemplate = CreateVehicleHeaderTemplate();
            popUpLayout.PopupView.ContentTemplate = CreateVehicleTemplate();
        }

        private DataTemplate CreateVehicleTemplate()
        {
            // The factory runs each time the popup creates its content, so every instance gets its
            // own grid, views and tap recognizers.
            return new DataTemplate(() =>
            {
                var gridVehicle = new Grid
                {
                    StyleId = "gridVehicle",
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Padding = new Thickness(10),
                    Margin = new Thickness(10, 0, 10, 0),
                    RowSpacing = 3
                };
                // The 3:7 star split gives the image column 30% of the width and the label column
                // 70%.
                gridVehicle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                gridVehicle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
                // Each vehicle takes two rows: a 40-unit content row and a 1-unit separator row,
                // so 14 vehicles make 28 rows.
                for (int i = 0; i < VehicleTypes.Length; i++)
                {
                    gridVehicle.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                    gridVehicle.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                }

                for (int i = 0; i < VehicleTypes.Length; i++)
                {
                    // Invariant culture keeps the digits the same whatever the device locale is.
                    string classId = (i + 1).ToString(CultureInfo.InvariantCulture);
                    // Vehicle i goes in row 2i and its separator in row 2i+1. For example, Van (i
                    // = 2) is in row 4, with its separator in row 5.
                    int row = i * 2;

                    var image = new Image
                    {
                        ClassId = classId,
                        Source = VehicleTypes[i][0],
                        Aspect = Aspect.AspectFit,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        ScaleX = 0.5,
                        ScaleY = 0.5
                    };
                    var imageTap = new TapGestureRecognizer();
                    // The image and the label attach different handlers, but both expose the same
                    // ClassId.
                    imageTap.Tapped += OnTapGestureRecognizerTapped;
                    image.GestureRecognizers.Add(imageTap);
                    Grid.SetRow(image, row);
                    Grid.SetColumn(image, 0);
                    gridVehicle.Children.Add(image);

                    var label = new Label
                    {
                        ClassId = classId,
                        Text = VehicleTypes[i][1],
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    var labelTap = new TapGestureRecognizer();
                    labelTap.Tapped += OnTapGestureRecognizerTapped_Label;
                    label.GestureRecognizers.Add(labelTap);
                    Grid.SetRow(label, row);
                    Grid.SetColumn(label, 1);
                    gridVehicle.Children.Add(label);

                    // The last vehicle gets no separator, so its 1-unit row stays empty.
                    if (i < VehicleTypes.Length - 1)
                    {
                        var separator = new BoxView
                        {
                            HeightRequest = 1,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Color = Color.FromHex("#D8D8D8")
                        };
                        Grid.SetRow(separator, row + 1);
                        Grid.SetColumn(separator, 0);
                        Grid.SetColumnSpan(separator, 2);
                        gridVehicle.Children.Add(separator);
                    }
                }

                // The 28 rows plus 3-unit row spacing come to about 655 units, so the grid is
                // wrapped in a scroll view.
                var scrollView = new ScrollView { Content = gridVehicle };
                var layout = new StackLayout { BackgroundColor = Color.FromHex("#F2F2F2") };
                layout.Children.Add(scrollView);

                // Template content sits outside the page's name scope. Giving the layout a new
                // scope makes the name "gridVehicle" resolve to this instance's grid.
                Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(layout, nameScope);
                nameScope.RegisterName("gridVehicle", gridVehicle);

                return layout;
            });
        }
	}
}
