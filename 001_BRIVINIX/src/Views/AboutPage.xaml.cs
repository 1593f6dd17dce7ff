/*
 * Builds the settings page. The constructor centres a tappable banner image over the background
 * image inside layoutSettings and binds four SettingsButton rows to btnList. Handle_Tapped reads
 * the tapped cell's ClassId and pushes the matching page, while tapping the banner opens a phone
 * dialer URI.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIVINIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
		public List<SettingsButton> buttons;
		public AboutPage()
		{
			InitializeComponent();

			Image imgbutton = new Image
			{
				Source = "BrivinixLine.png",
				WidthRequest = 375,
				HeightRequest = 116
			};

			layoutSettings.Children.Add(imgbutton,
                                       Constraint.RelativeToParent((parent) =>
                                       {
                                           // The constraints are worked out at layout, so the
                                           // banner is centred on the background's current size: a
                                           // 375-wide banner on a 1000-wide background sits at x =
                                           // 500 - 187.5 = 312.5.
                                           return imgBackground.Width / 2 - imgbutton.Width / 2;
                                       }),
                                       Constraint.RelativeToParent((parent) =>
                                       {
                                           return imgBackground.Height / 2 - imgbutton.Height / 2;
                                       }));

			var tapBanner = new TapGestureRecognizer();
			tapBanner.Tapped += TapGestureRecognizer_Tapped;
            imgbutton.GestureRecognizers.Add(tapBanner);



			buttons = new List<SettingsButton>();
			buttons.Add(new SettingsButton("About", "1"));
			buttons.Add(new SettingsButton("Contact", "2"));
			buttons.Add(new SettingsButton("Privacy", "3"));
			buttons.Add(new SettingsButton("T&C", "4"));
			btnList.ItemsSource = buttons;
		}

		private async void Handle_Tapped(object sender, EventArgs e)
		{
			var vc = (ViewCell)sender;
			// ClassId is compared with the index strings in turn, and an id that matches none of
			// them pushes no page.
			var index = vc.ClassId;
			if (index == "1")
			{
				await Navigation.PushAsync(new aboutus());
			}

			if (index == "2")
			{
				await Navigation.PushAsync(new Contact());
			}
			if (index == "3")
			{
				await Navigation.PushAsync(new Privacy());
			}

			if (index == "4")
			{
				await Navigation.PushAsync(new Term());
			}

			if (index == "5")
			{
				await Navigation.PushAsync(new Faq());
			}



		}

		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("tel:5550100"));
		}
	}
}
