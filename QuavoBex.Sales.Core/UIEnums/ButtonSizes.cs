/*
 * Button size choices lg, md, sm and xs, numbered 0 to 3.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum ButtonSizes
    {
        lg = 0,
        md = 1,
        sm = 2,
        xs = 3
    }
}
