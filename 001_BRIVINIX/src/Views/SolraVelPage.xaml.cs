/*
 * Page whose tap handlers either dial a number through the device or load a web page into its
 * embedded web view.
 */
using System;
using Xamarin.Forms;

namespace BRIVINIX.Views
{
	public partial class SolraVelPage : ContentPage
	{
		public SolraVelPage()
		{
			InitializeComponent();
		}

		private void HandleCallTapped(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("tel:5550100000"));
		}

		private void SolraVelTapped(object sender, EventArgs e)
		{
			// The string converts implicitly to a URL source, replacing what the web view showed
			// before.
			wvSolravel.Source = "https://rewards.example/"; 
		}
	}
}
