/*
 * Declares a settable ApprovalUrl and a read-only Command for navigation completion.
 */
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Core.ViewModels
{
    public interface IPaymentAuthorizeViewModel
    {
        Command CmdOnNavigationComplete { get; }
        string ApprovalUrl { get; set; }
    }
}
