/*
 * Shows one camera image on a page. The constructor loads the image from a storage address built
 * from environment settings. getCameraImage can later replace it with an image that the toll
 * service returns as base64 text.
 */
using System;
using System.IO;
using System.Net.Http;
using Xamarin.Forms;

namespace BRIVINIX.Views
{
	public partial class CameraPage : ContentPage
	{
        /// <summary>
        /// Base address of the toll service. The environment variable wins if it is set, and the
        /// built-in address is used otherwise.
        /// </summary>
        string URL = Environment.GetEnvironmentVariable("TOLL_API_URL") ?? "https://tollapp-api.example/api/tolls/";
        
        public CameraPage (string filename)
		{
			InitializeComponent ();

            string ResourceURL = Environment.GetEnvironmentVariable("CAMERA_STORE_URL") ?? "https://camerastore.example/cctvfeedfs/";
            // The URL is the storage base, then the file name, then this value, so this value
            // carries the query string.
            string SAS = Environment.GetEnvironmentVariable("CAMERA_STORE_SAS") ?? "?SAS_TOKEN_PLACEHOLDER";
            // With caching off, each page opening requests the file again instead of reusing a
            // stored copy.
            var source = new UriImageSource{
                CachingEnabled = false,
                Uri = new Uri(ResourceURL+filename+SAS)
            };
            imgCamera.Source = source;
        }


        public async void getCameraImage(string filename)
        {
            // For the file name cam1.jpg, the request goes to URL followed by
            // GetCameraFile/cam1.jpg, so URL must end with a slash.
            string url = URL + String.Format("GetCameraFile/{0}", filename);
            using var client = new HttpClient { BaseAddress = new Uri(url) };
            try
            {
                var response = await client.GetAsync(new Uri(url));
                if (response.IsSuccessStatusCode)
                {
                    // The service returns the image as base64 text.
                    var bytes = Convert.FromBase64String(await response.Content.ReadAsStringAsync());
                    var stream = new MemoryStream(bytes);
                    imgCamera.Source = ImageSource.FromStream(() => stream);
                }
            }
            catch (Exception)
            {
                // A network error or a body that is not base64 keeps the image the page shows.
            }
        }
    }
}
