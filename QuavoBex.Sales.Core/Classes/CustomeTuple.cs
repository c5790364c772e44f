namespace QuavoBex.Sales.Core.Classes
{
    /// <summary>
    /// A pair of values that serializes with settable properties, e.g. a product variant id and
    /// its name.
    /// </summary>
    public class CustomeTuple<T1, T2>
    {
        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
    }
}
