/*
 * Wraps an existing stream and its name, type and size as an ASP.NET Core IFormFile, so content
 * from an HTTP multipart body can be passed to code that expects an uploaded form file.
 * ConvertMultipartToFormFile builds one from the first multipart part that carries a file name. It
 * uses none of the instance's own fields.
 */
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using System;
using System.Linq;

public class MultipartFormFile : IFormFile
{
    /// <summary>
    /// Held as given. OpenReadStream returns this same instance, so every reader shares its
    /// position and the caller owns disposing it.
    /// </summary>
    private readonly Stream _fileStream;
    private readonly long _fileSize;
    private readonly string _contentType;
    private readonly string _fileName;
    public MultipartFormFile(Stream fileStream, long fileSize, string contentType, string fileName)
    {
        _fileStream = fileStream;
        _fileSize = fileSize;
        _contentType = contentType;
        _fileName = fileName;
    }

    public string ContentType => _contentType;

    /// <summary>
    /// The part name is always "file", whatever Name returns. For example, fileName "report.pdf"
    /// gives form-data; name="file"; filename="report.pdf".
    /// </summary>
    public string ContentDisposition => $"form-data; name=\"file\"; filename=\"{_fileName}\"";

    public IHeaderDictionary Headers => new HeaderDictionary();

    public long Length => _fileSize;

    public string Name => _fileName;

    public string FileName => _fileName;

    public void CopyTo(Stream target)
    {
        throw new NotImplementedException();
    }

    public Task CopyToAsync(Stream target, System.Threading.CancellationToken cancellationToken = default)
    {
        throw new NotImplementedException();
    }

    public Stream OpenReadStream()
    {
        return _fileStream;
    }

    /// <summary>
    /// Returns null when no part's Content-Disposition has a file name.
    /// </summary>
    public async Task<IFormFile> ConvertMultipartToFormFile(MultipartFormDataContent multipartContent)
    {
        var fileContent = multipartContent.FirstOrDefault(c => c.Headers.ContentDisposition.FileName != null);
        if (fileContent != null)
        {
            var fileStream = await fileContent.ReadAsStreamAsync();
            // When the part has no Content-Length header, Length reports 0 even if the stream
            // holds data.
            var fileSize = fileContent.Headers.ContentLength ?? 0;
            var contentType = fileContent.Headers.ContentType?.ToString();
            // The header value can keep its quotes, so "\"photo.png\"" becomes photo.png.
            var fileName = fileContent.Headers.ContentDisposition.FileName.Trim('"');

            return new MultipartFormFile(fileStream, fileSize, contentType, fileName);
        }

        return null;
    }
}
