/*
 * Declares photo picking into a stream or a byte array, a screen height, a pair-of-doubles factor,
 * and building query parameters for an image with optional height and width.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    public interface IPhotoService
    {
        Task<Stream> PickPhotoToStream();
        Task<byte[]> PickPhotoToByteArray();
        Tuple<double, double> GetRetinaFactor();
        Task<string> GenerateImageQueryParams(string image, double? imageHeight = null, double? imageWidth = null);
        double ScreenHeight();
    }
}
