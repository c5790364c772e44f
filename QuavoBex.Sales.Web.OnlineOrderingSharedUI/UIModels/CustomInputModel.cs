/*
 * Result containers for grouped input controls. Each group result pairs the picked value or values
 * with a valid flag, counter items pair a value with a count, and ResultItemModel pairs a value
 * with an optional list of its customizations.
 */
namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.UIModels
{
    public class CheckBoxGroupResultModel<T>
    {
        public List<T> value { get; set; }
        public bool valid { get; set; }
    }
    public class CounterItemsGroupResultModel<T>
    {
        public List<T> value { get; set; }
        public bool valid { get; set; }
    }
    public class CounterResultItemModel<T>
    {
        public T value { get; set; }
        public double count { get; set; }
    }
    public class CustomizableCheckBoxGroupResultModel<T>
    {
        public List<ResultItemModel<T>> valuesList { get; set; }
        public bool valid { get; set; }
    }
    public class ResultItemModel<T>
    {
        public T value { get; set; }
        public List<T>? CustomizationsList { get; set; }
    }
    public class RadioBtnsGroupResultModel<T>
    {
        public T value { get; set; }
        public bool valid { get; set; }
    }
}
