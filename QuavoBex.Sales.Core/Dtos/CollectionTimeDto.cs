using System;

namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// A struct, so copies are by value and a default instance has a null Time.
    /// </summary>
    public struct CollectionTimeDto
    {
        public DateTime? Time { get; set; }
        public string TimeStr { get; set; }
    }
}
