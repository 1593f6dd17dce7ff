/*
 * Reads a file's bytes from the "cctvfeedfs" Azure file share. The constructor parses the account
 * from the AZURE_STORAGE_CONNECTION_STRING environment variable or a built-in fallback string.
 * getFileAsync then creates the share and its root directory if they are absent, and downloads the
 * named file.
 */
using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.File;

namespace BRIVINIX
{
	public class AzureStorage
	{
		CloudStorageAccount storageAccount;
		public AzureStorage()
		{
			string storageConnectionString = Environment.GetEnvironmentVariable("AZURE_STORAGE_CONNECTION_STRING") ?? "DefaultEndpointsProtocol=https;AccountName=YOUR_ACCOUNT_NAME;AccountKey=YOUR_ACCOUNT_KEY;EndpointSuffix=core.windows.net";
			storageAccount = CloudStorageAccount.Parse(storageConnectionString);

		}

		public async Task<byte[]> getFileAsync(string filename)
		{
			CloudFileClient fileClient = storageAccount.CreateCloudFileClient();
			CloudFileShare share = fileClient.GetShareReference("cctvfeedfs");
			await share.CreateIfNotExistsAsync().ConfigureAwait(false);

			CloudFileDirectory rootDir = share.GetRootDirectoryReference();
			await rootDir.CreateIfNotExistsAsync().ConfigureAwait(false);

			CloudFile file = rootDir.GetFileReference(filename);
			await file.ExistsAsync().ConfigureAwait(false);
			// The buffer is sized from the file's reported length, clamped so that a negative
			// length gives an empty array.
			byte[] imgBytes = new byte[Math.Max(0, file.Properties.Length)];
			await file.DownloadToByteArrayAsync(imgBytes, 0).ConfigureAwait(true);
			return imgBytes;
		}
	}
}
