/*
 * Holds an app's major and minor version numbers with its store link.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class AppVersionDto
    {
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public string StoreURL { get; set; }
    }
}
