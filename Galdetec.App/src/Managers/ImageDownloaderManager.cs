/*
 * Fetches the resource at the given URL over HTTP and returns the response body as a byte array,
 * creating and disposing a new HttpClient on each call.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.Managers
{
    public class ImageDownloaderManager : IImageDownloaderManager
    {
        public async Task<byte[]> GetImageAsByteArray(string urlImage)
        {
            using (var httpClient = new HttpClient())
            {
                var response = await httpClient.GetAsync(urlImage);
                return await response.Content.ReadAsByteArrayAsync();
            }
        }
    }
}
