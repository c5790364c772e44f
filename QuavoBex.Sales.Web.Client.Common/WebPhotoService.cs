/*
 * Web implementation of the photo service. GenerateImageQueryParams appends a fixed dpr=2, an
 * optional height and width and the stored data version to an image address. GetRetinaFactor
 * returns a fixed factor.
 */
using System;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.Client.Common
{
    public class WebPhotoService : IPhotoService
    {

        private readonly IEnvironmentInfoService _infoService;
        private readonly ILocalStorageService _localStorageService;

        public WebPhotoService(IEnvironmentInfoService infoService, ILocalStorageService localStorageService)
        {
            _infoService = infoService;
            _localStorageService = localStorageService;
        }
       
        /// <summary>
        /// Returns an empty string for a null or blank image without reading the platform. A null
        /// or non-positive height or width is left out, because a lifted comparison with null is
        /// false. For example, "a.jpg" with height 100 and no width on a non-Android platform gives
        /// "a.jpg?dpr=2&amp;h=100&amp;dataVersion=" followed by the GUID.
        /// </summary>
        public async Task<string> GenerateImageQueryParams(string image, double? imageHeight=null, double? imageWidth=null)
        {
            if (string.IsNullOrWhiteSpace(image))
                return string.Empty;
           
                var imageUrl = new StringBuilder();
                // A "?" is always appended, so image is taken to carry no query string of its own.
                imageUrl.Append($"{image}?dpr=2&");

                // On Android the separators after h and w are written as the text "&#38;", not a
                // bare "&".
                if (await _infoService.GetPlatformType() == PlatformType.Android)
                {
                    if (imageHeight > 0)
                        imageUrl.Append($"h={imageHeight}&#38;");
                    if (imageWidth > 0)
                        imageUrl.Append($"w={imageWidth}&#38;");
                }
                else
                {
                    if (imageHeight > 0)
                        imageUrl.Append($"h={imageHeight}&");
                    if (imageWidth > 0)
                        imageUrl.Append($"w={imageWidth}&");
                }
                // Added last with no trailing separator. The URL changes whenever the stored data
                // version changes.
                Guid dataVersion = await _localStorageService.GetData<Guid>(DataName.DataVersion);
                imageUrl.Append($"dataVersion={dataVersion}");
                return imageUrl.ToString();
        }

        public Tuple<double, double> GetRetinaFactor()
        {
            // Always 1 for both values, whatever the device.
            return Tuple.Create(Convert.ToDouble(1), Convert.ToDouble(1));
        }

        public Task<byte[]> PickPhotoToByteArray()
        {
            throw new NotImplementedException();
        }

        public Task<System.IO.Stream> PickPhotoToStream()
        {
            throw new NotImplementedException();
        }

        public double ScreenHeight()
        {
            throw new NotImplementedException();
        }
    }
}
