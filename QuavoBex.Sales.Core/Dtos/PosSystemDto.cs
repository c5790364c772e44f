/*
 * Names a POS system; its SystemID comes from BaseDto.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class PosSystemDto : BaseDto
    {
        public string Name { get; set; }
    }
}
