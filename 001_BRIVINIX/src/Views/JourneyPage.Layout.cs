/*
 * Builds the journey page in code: a title bar with a call icon, start and exit toll combo boxes
 * bound to plaza names, a fare, time and distance row, and a two-option segmented switch above a
 * content area, all hosted in a popup layout.
 */
using BRIVINIX.Models;
using SegmentedControl.FormsPlugin.Abstractions;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;

namespace BRIVINIX.Views
{
    public partial class JourneyPage : ContentPage
    {
        private SfPopupLayout popUpLayout;
        private StackLayout segContainer, SegContent, EnterTollLayout, IncidentListview;
        private SfComboBox comboOrigin, comboDest;
        private Image btnVehicle, btnMylocation, imgOops;
        private Label lblTollfare, lblTollfareResult, lblTimeResult, lblDistanceResult, lblEnterTollMsg, lblEnterTollMsg1;
        private SegmentedControl.FormsPlugin.Abstractions.SegmentedControl SegControl;
        private SegmentedControlOption JourneyView, IncidentView;
        private ScrollView svSchematic;
        private Grid gridSchematic;
        private ListView IncidentList;

        /// <summary>
        /// Every field is created first so the layout steps below can configure it; btnMylocation,
        /// imgOops and IncidentList start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            popUpLayout = new SfPopupLayout { StyleId = "popUpLayout" };
            segContainer = new StackLayout { StyleId = "segContainer" };
            comboOrigin = new SfComboBox { StyleId = "comboOrigin" };
            comboDest = new SfComboBox { StyleId = "comboDest" };
            btnVehicle = new Image { StyleId = "btnVehicle" };
            lblTollfare = new Label { StyleId = "lblTollfare" };
            lblTollfareResult = new Label { StyleId = "lblTollfareResult" };
            lblTimeResult = new Label { StyleId = "lblTimeResult" };
            lblDistanceResult = new Label { StyleId = "lblDistanceResult" };
            SegControl = new SegmentedControl.FormsPlugin.Abstractions.SegmentedControl { StyleId = "SegControl" };
            JourneyView = new SegmentedControlOption { StyleId = "JourneyView" };
            IncidentView = new SegmentedControlOption { StyleId = "IncidentView" };
            SegContent = new StackLayout { StyleId = "SegContent" };
            EnterTollLayout = new StackLayout { StyleId = "EnterTollLayout" };
            lblEnterTollMsg = new Label { StyleId = "lblEnterTollMsg" };
            lblEnterTollMsg1 = new Label { StyleId = "lblEnterTollMsg1" };
            svSchematic = new ScrollView { StyleId = "svSchematic" };
            gridSchematic = new Grid { StyleId = "gridSchematic" };
            btnMylocation = new Image { StyleId = "btnMylocation" };
            IncidentListview = new StackLayout { StyleId = "IncidentListview" };
            imgOops = new Image { StyleId = "imgOops" };
            IncidentList = new ListView { StyleId = "IncidentList" };

            BackgroundColor = Color.White;

            // Title view
            var titleGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(5),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };

            var title = new Label
            {
                Text = "Plan My Journey",
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                FontFamily = "sans-serif",
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(title, 0);
            Grid.SetColumn(title, 0);
            titleGrid.Children.Add(title);

            var call = new Image
            {
                Source = "call.png",
                WidthRequest = 100.0,
                HeightRequest = 30.0,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(call, 0);
            Grid.SetColumn(call, 1);
            var tapCall = new TapGestureRecognizer();
            tapCall.Tapped += HandleCallTapped;
            call.GestureRecognizers.Add(tapCall);
            titleGrid.Children.Add(call);

            NavigationPage.SetTitleView(this, titleGrid);

            segContainer.Padding = new Thickness(0);
            segContainer.Spacing = 0;

            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(6.5, GridUnitType.Star) }
                }
            };

            var planLayout = new StackLayout { Padding = new Thickness(0), Spacing = 0 };
            Grid.SetRow(planLayout, 0);

            // Toll selection
            var addVehPlan = new Grid
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };

            var markers = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) }
                }
            };
            Grid.SetRow(markers, 0);
            Grid.SetColumn(markers, 0);
            Grid.SetRowSpan(markers, 2);

            var startImg = new Image { Source = "start.png", WidthRequest = 20.0, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(startImg, 0);
            var dotImg1 = new Image { Source = "dot.png", WidthRequest = 5.0, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(dotImg1, 1);
            var dotImg2 = new Image { Source = "dot.png", WidthRequest = 5.0, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(dotImg2, 2);
            var endImg = new Image { Source = "end.png", WidthRequest = 20.0, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(endImg, 3);
            markers.Children.Add(startImg);
            markers.Children.Add(dotImg1);
            markers.Children.Add(dotImg2);
            markers.Children.Add(endImg);
            addVehPlan.Children.Add(markers);

            Grid.SetRow(comboOrigin, 0);
            Grid.SetColumn(comboOrigin, 1);
            comboOrigin.HeightRequest = 50;
            comboOrigin.Watermark = "Start toll";
            comboOrigin.DisplayMemberPath = "PlazaName";
            comboOrigin.SelectedValuePath = "PlazaAbbre";
            comboOrigin.IsEditableMode = true;
            comboOrigin.SelectionChanged += comboOrigin_SelectionChanged;
            comboOrigin.VerticalOptions = LayoutOptions.CenterAndExpand;
            comboOrigin.HorizontalOptions = LayoutOptions.Center;
            comboOrigin.Margin = new Thickness(0, 5, 0, 2);
            addVehPlan.Children.Add(comboOrigin);

            Grid.SetRow(comboDest, 1);
            Grid.SetColumn(comboDest, 1);
            comboDest.HeightRequest = 50;
            comboDest.Watermark = "Exit toll";
            comboDest.DisplayMemberPath = "PlazaName";
            comboDest.SelectedValuePath = "PlazaAbbre";
            comboDest.IsEditableMode = true;
            comboDest.SelectionChanged += comboDest_SelectionChanged;
            comboDest.VerticalOptions = LayoutOptions.CenterAndExpand;
            comboDest.HorizontalOptions = LayoutOptions.Center;
            addVehPlan.Children.Add(comboDest);

            var vehicleGrid = new Grid { VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(vehicleGrid, 0);
            Grid.SetColumn(vehicleGrid, 2);
            Grid.SetRowSpan(vehicleGrid, 2);

            Grid.SetRow(btnVehicle, 0);
            btnVehicle.Source = "carsuv.png";
            btnVehicle.ScaleX = 0.7;
            btnVehicle.ScaleY = 0.7;
            btnVehicle.VerticalOptions = LayoutOptions.Center;
            btnVehicle.HorizontalOptions = LayoutOptions.Center;
            var tapVehicle = new TapGestureRecognizer();
            tapVehicle.Tapped += Handle_Clicked;
            btnVehicle.GestureRecognizers.Add(tapVehicle);
            vehicleGrid.Children.Add(btnVehicle);
            addVehPlan.Children.Add(vehicleGrid);

            planLayout.Children.Add(addVehPlan);

            // Journey summary
            var resultGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Padding = new Thickness(5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };

            Grid.SetRow(lblTollfare, 0);
            Grid.SetColumn(lblTollfare, 1);
            lblTollfare.TextColor = Color.Black;
            lblTollfare.FontSize = 14;
            lblTollfare.FontFamily = "sans-serif";
            lblTollfare.Text = "Toll Fare: ";
            lblTollfare.HorizontalOptions = LayoutOptions.Center;
            lblTollfare.VerticalOptions = LayoutOptions.Center;
            resultGrid.Children.Add(lblTollfare);

            Grid.SetRow(lblTollfareResult, 0);
            Grid.SetColumn(lblTollfareResult, 2);
            lblTollfareResult.TextColor = Color.Black;
            lblTollfareResult.FontSize = 16;
            lblTollfareResult.FontAttributes = FontAttributes.Bold;
            lblTollfareResult.FontFamily = "sans-serif";
            lblTollfareResult.Text = "";
            lblTollfareResult.HorizontalOptions = LayoutOptions.Start;
            lblTollfareResult.VerticalOptions = LayoutOptions.Center;
            lblTollfareResult.HorizontalTextAlignment = TextAlignment.Start;
            resultGrid.Children.Add(lblTollfareResult);

            Grid.SetRow(lblTimeResult, 0);
            Grid.SetColumn(lblTimeResult, 3);
            lblTimeResult.TextColor = Color.Black;
            lblTimeResult.FontSize = 14;
            lblTimeResult.FontFamily = "sans-serif";
            lblTimeResult.HorizontalOptions = LayoutOptions.End;
            lblTimeResult.VerticalOptions = LayoutOptions.Center;
            resultGrid.Children.Add(lblTimeResult);

            Grid.SetRow(lblDistanceResult, 0);
            Grid.SetColumn(lblDistanceResult, 4);
            lblDistanceResult.TextColor = Color.Black;
            lblDistanceResult.FontSize = 14;
            lblDistanceResult.FontFamily = "sans-serif";
            lblDistanceResult.HorizontalOptions = LayoutOptions.Center;
            lblDistanceResult.VerticalOptions = LayoutOptions.Center;
            resultGrid.Children.Add(lblDistanceResult);

            planLayout.Children.Add(resultGrid);

            // Segment switch
            var segGrid = new Grid
            {
                Padding = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };

            Grid.SetRow(SegControl, 0);
            Grid.SetColumn(SegControl, 1);
            SegControl.ValueChanged += Handle_ValueChanged;
            SegControl.TintColor = Color.FromHex("#047AD2");
            SegControl.SelectedTextColor = Color.White;

            JourneyView.Text = "Journey View";
            JourneyView.VerticalOptions = LayoutOptions.CenterAndExpand;
            JourneyView.HorizontalOptions = LayoutOptions.CenterAndExpand;
            SegControl.Children.Add(JourneyView);

            IncidentView.Text = "Incident (Beta)";
            IncidentView.VerticalOptions = LayoutOptions.CenterAndExpand;
            IncidentView.HorizontalOptions = LayoutOptions.CenterAndExpand;
            SegControl.Children.Add(IncidentView);

            segGrid.Children.Add(SegControl);
            planLayout.Children.Add(segGrid);
            mainGrid.Children.Add(planLayout);

            // Segment content
            Grid.SetRow(SegContent, 1);
            SegContent.HorizontalOptions = LayoutOptions.Fill;
            SegContent.VerticalOptions = LayoutOptions.Fill;

            EnterTollLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;

            lblEnterTollMsg.Margin = new Thickness(0, 50, 0, 0);
            lblEnterTollMsg.Text = "Please select your tolls to begin.";
            lblEnterTollMsg.FontAttributes = FontAttributes.Bold;
            lblEnterTollMsg.HorizontalOptions = LayoutOptions.Center;
            lblEnterTollMsg.VerticalOptions = LayoutOptions.Center;
            EnterTollLayout.Children.Add(lblEnterTollMsg);

            lblEnterTollMsg1.HorizontalOptions = LayoutOptions.Center;
            lblEnterTollMsg1.VerticalOptions = LayoutOptions.Center;
            lblEnterTollMsg1.Margin = new Thickness(20, 5, 20, 0);
            lblEnterTollMsg1.HorizontalTextAlignment = TextAlignment.Center;
            lblEnterTollMsg1.Text = "View live cameras, traffic conditions, roadwork and accident reports along your journey.";
            EnterTollLayout.Children.Add(lblEnterTollMsg1);

            SegContent.Children.Add(EnterTollLayout);

            // Schematic
            var schematicLayout = new StackLayout();

            gridSchematic.HorizontalOptions = LayoutOptions.Fill;
            gridSchematic.VerticalOptions = LayoutOptions.Fill;
            gridSchematic.Padding = new Thickness(0);
            gridSchematic.RowSpacing = 0;
            gridSchematic.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            gridSchematic.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            gridSchematic.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            gridSchematic.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            svSchematic.Content = gridSchematic;
            schematicLayout.Children.Add(svSchematic);

            btnMylocation.Source = "MyLocation.png";
            btnMylocation.ScaleX = 0.5;
            btnMylocation.ScaleY = 0.5;
            btnMylocation.VerticalOptions = LayoutOptions.Center;
            btnMylocation.HorizontalOptions = LayoutOptions.End;
            btnMylocation.IsVisible = false;
            var tapMyLocation = new TapGestureRecognizer();
            tapMyLocation.Tapped += Handle_Clicked_MyLocation;
            btnMylocation.GestureRecognizers.Add(tapMyLocation);
            schematicLayout.Children.Add(btnMylocation);

            SegContent.Children.Add(schematicLayout);

            // Incidents
            IncidentListview.Padding = new Thickness(10, 0, 10, 0);

            imgOops.Source = "comingsoon.png";
            imgOops.Aspect = Aspect.AspectFit;
            imgOops.VerticalOptions = LayoutOptions.Center;
            imgOops.HorizontalOptions = LayoutOptions.Center;
            imgOops.Margin = new Thickness(15, 0, 15, 0);
            imgOops.WidthRequest = 300;
            imgOops.HeightRequest = 300;
            imgOops.IsVisible = false;
            IncidentListview.Children.Add(imgOops);

            IncidentList.Footer = "";
            IncidentList.HasUnevenRows = true;
            IncidentList.BackgroundColor = Color.Transparent;
            IncidentList.IsVisible = false;
            IncidentList.VerticalOptions = LayoutOptions.FillAndExpand;
            IncidentList.HorizontalOptions = LayoutOptions.FillAndExpand;
            IncidentList.ItemTemplate = new DataTemplate(() =>
            {
                var messageBody = new Label()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0),
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                messageBody.SetBinding(Label.TextProperty, nameof(Message.MessageBody));

                var modified = new Label()
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0),
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                modified.SetBinding(Label.TextProperty, nameof(Message.ModifiedDatetimeDiff));

                var from = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    LineBreakMode = LineBreakMode.WordWrap
                };
                from.SetBinding(Label.TextProperty, nameof(Message.From));

                var lay = new StackLayout()
                {
                    Padding = new Thickness(5),
                    BackgroundColor = Color.FromHex("#f2f2f2"),
                    HorizontalOptions = LayoutOptions.Fill,
                    Spacing = 5,
                    Children =
                    {
                        new Grid()
                        {
                            Children = { messageBody, modified }
                        },
                        from
                    }
                };

                return new ViewCell { View = lay };
            });
            IncidentListview.Children.Add(IncidentList);

            SegContent.Children.Add(IncidentListview);
            mainGrid.Children.Add(SegContent);
            segContainer.Children.Add(mainGrid);

            // Popup
            popUpLayout.Content = segContainer;
            var popupView = new PopupView
            {
                HeightRequest = 350,
                ShowFooter = false
            };
            popUpLayout.PopupView = popupView;

            Content = popUpLayout;
        }
    }
}
