/*
 * Declares asynchronous loading of text resources for a given BasicViewModel.
 */
using QuavoBex.Sales.Core.ViewModels;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.Services.Interfaces
{
    public interface ITextResourceService
    {
        Task GetTextResources(BasicViewModel basicViewModel);
    }
}
