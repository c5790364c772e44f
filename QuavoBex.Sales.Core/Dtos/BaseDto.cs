/*
 * Base type giving derived DTOs a SystemID, which is virtual so subclasses may override it.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class BaseDto
    {
        public virtual int SystemID { get; set; }
    }
}
