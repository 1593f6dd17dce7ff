/*
 * Builds the journey page's list templates in code. IncidentListItem pairs a display string with a
 * URL, both set through its constructor. One factory makes incident rows with an icon beside text,
 * and another makes a fixed, centered, bold header label. Each factory returns a DataTemplate
 * whose lambda runs for every rendered item, so each row gets its own fresh views, bound by
 * property name to that row's item.
 */
using Newtonsoft.Json;
using Plugin.Geolocator.Abstractions;
using BRIVINIX.Models;
using BRIVINIX.ViewModels;
using Syncfusion.XForms.ComboBox;
using SegmentedControl.FormsPlugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Dynamic;
using Xamarin.Forms.PlatformConfiguration;

namespace BRIVINIX.Views
{
    public partial class JourneyPage : ContentPage
    {
        #region Fields

        public class IncidentListItem
        {
            public string Text
            {
                get;
                set;
            }
            public string Url
            {
                get;
                set;
            }
            public IncidentListItem(string text,string url)
            {
                Text = text;
                Url = url;
            }

        }

        #endregion

        #region Templates

        private DataTemplate CreateIncidentItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Star widths of 1 and 9 split the row one tenth to nine tenths: on a row 300
                // units wide, the icon column gets 30 and the text column gets 270.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                    }
                };

                var icon = new Image
                {
                    Aspect = Aspect.AspectFill,
                    Margin = new Thickness(5, 5, 0, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The path is resolved against each row's BindingContext at runtime, so an item
                // with no Filename property leaves the image blank instead of raising an error.
                icon.SetBinding(Image.SourceProperty, "Filename");
                Grid.SetRow(icon, 0);
                Grid.SetColumn(icon, 0);
                grid.Children.Add(icon);

                var body = new Label
                {
                    FontSize = 16,
                    TextColor = Color.Black,
                    FontFamily = "sans-serif",
                    Margin = new Thickness(20, 5, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                body.SetBinding(Label.TextProperty, "IncidentBody");
                Grid.SetRow(body, 0);
                Grid.SetColumn(body, 1);
                grid.Children.Add(body);

                // The grid is wrapped in a ViewCell because a ListView item template must produce
                // cells, not bare views.
                return new ViewCell { View = grid };
            });
        }

        private DataTemplate CreateVehicleHeaderTemplate()
        {
            // The label sets its text directly and has no binding, so every use of this template
            // shows the same prompt.
            return new DataTemplate(() => new Label
            {
                Text = "Select your vehicle class",
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.Transparent,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
        }

        #endregion
    }
}
