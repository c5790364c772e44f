using System.Reflection;
using System.Runtime.ExceptionServices;
using Microsoft.Extensions.DependencyInjection;
using QuavoBex.Sales.Api.Stub;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Tests.Site;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.Services;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;
using Xunit;

namespace QuavoBex.Sales.Tests.Core
{
    /// <summary>
    /// MenuService keeps its branch, channel and menu in static fields, which the ordering site's
    /// menu tests set too: the classes that change them run on their own.
    /// </summary>
    [CollectionDefinition("Menu", DisableParallelization = true)]
    public class MenuCollection
    {
    }

    /// <summary>
    /// The customer app's view models and services, built from the project's services as the
    /// ordering site's registration provides them, plus the three services only the app takes, for
    /// the app of one system (the demo's, or the Harbour Cafe's: 2).
    /// The app's screens are another program: navigation and dialog calls are recorded on their way
    /// to the site's navigation service, so a test sees where a view model sends the customer.
    /// </summary>
    public sealed class AppTestContext : SiteTestContext
    {
        public AppTestContext(StubFixture fixture, int systemId = 1) : base(InSystem(fixture.Globals, systemId))
        {
            Stub = fixture.Stub.Store;
            var services = Context.Services;
            var navigation = services.Last(d => d.ServiceType == typeof(INavService)).ImplementationFactory;
            services.AddScoped(sp => Recorder.Create<INavService>(navigation(sp), Calls));
            services.AddScoped(sp => Recorder.Create<IDialogService>(sp.GetRequiredService<OnlineOrderingNavigationService>(), Calls));
            services.AddScoped<IProductService, ProductService>();
            services.AddScoped<IWishlistService, WishlistService>();
            services.AddScoped<ITextResourceService>(sp => new WebTextResourceService((IWebConfigurationDataService)sp.GetRequiredService<IConfigurationDataService>()));
        }

        public StubStore Stub { get; }

        /// <summary>
        /// The navigation and dialog calls made so far, in order.
        /// </summary>
        public List<Call> Calls { get; } = new List<Call>();

        public ILocalStorageService Storage => Service<ILocalStorageService>();

        public async Task<T> OpenList<T, TParameter>(TParameter parameter) where T : BasePopupListViewModel<TParameter>
        {
            var viewModel = ViewModel<T>();
            await viewModel.Init(parameter);
            return viewModel;
        }

        /// <summary>
        /// Chooses the shop of a sub-domain, a sales channel and a branch through the location and
        /// sales-channel services, as the app's start screens do, then forgets the calls so far.
        /// </summary>
        public async Task Shop(string subDomain, int salesChannelId, int branchId)
        {
            var location = Service<ILocationService>();
            await location.FillOnlineOrderingSystemCountry(subDomain);
            var data = Service<IConfigurationDataService>();
            await Service<ISalesChannelService>().ChangeSalesChannel((await data.GetSalesChannelBySystemID()).Single(c => c.SalesChannelID == salesChannelId), false);
            var countryId = await Storage.GetData<byte>(DataName.CountryID);
            await location.ChangeLocation((await data.LocationListItems(salesChannelId, countryId)).Single(l => l.ItemID == branchId), false, null, null, null);
            lock (Calls)
                Calls.Clear();
        }

        /// <summary>
        /// The names of the calls made so far, such as "NavigateTo&lt;LandingPageViewModel&gt;".
        /// </summary>
        public List<string> Names()
        {
            lock (Calls)
                return Calls.Select(c => c.Name).ToList();
        }

        /// <summary>
        /// The last call of that name.
        /// </summary>
        public Call Last(string name)
        {
            lock (Calls)
                return Calls.Last(c => c.Name == name);
        }

        /// <summary>
        /// The fixture's settings for the app of that system.
        /// </summary>
        private static Globals InSystem(Globals globals, int systemId)
        {
            globals.SystemID = systemId;
            return globals;
        }
    }

    /// <summary>
    /// A call of a service method with its arguments.
    /// </summary>
    public record Call(MethodInfo Method, object[] Args)
    {
        /// <summary>
        /// The method's name with its first type argument, which names the view model.
        /// </summary>
        public string Name => Method.IsGenericMethod ? $"{Method.Name}<{Method.GetGenericArguments()[0].Name}>" : Method.Name;
    }

    /// <summary>
    /// Records each method call of an interface, then makes it on the real service.
    /// </summary>
    public class Recorder : DispatchProxy
    {
        private object _target;
        private List<Call> _calls;

        public static T Create<T>(object target, List<Call> calls) where T : class
        {
            var proxy = Create<T, Recorder>();
            var recorder = (Recorder)(object)proxy;
            recorder._target = target;
            recorder._calls = calls;
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (!method.IsSpecialName)
            {
                lock (_calls)
                    _calls.Add(new Call(method, args));
            }
            try
            {
                return method.Invoke(_target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
