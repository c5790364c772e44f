/*
 * Pairs a byte ID with a display name for one gender choice.
 */
namespace QuavoBex.Sales.Core.UIModels
{
    public class GenderUIModel
    {
        public byte ID { get; set; }
        public string Name { get; set; }
    }
}
