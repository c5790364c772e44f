/*
 * Root model giving every subclass an overridable SystemID.
 */
namespace QuavoBex.Sales.Core.Models
{
    public class BaseModel
    {
        public virtual int SystemID { get; set; }
    }
}
