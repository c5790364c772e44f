using Bunit;
using Microsoft.Extensions.DependencyInjection;
using QuavoBex.Sales.Core.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests
{
    /// <summary>
    /// A program's services in a bUnit context, and its view models built from them and started
    /// the way the program starts them.
    /// </summary>
    public abstract class ServicesContext : IAsyncDisposable
    {
        public BunitContext Context { get; } = new BunitContext();

        public T Service<T>() => Context.Services.GetRequiredService<T>();

        /// <summary>
        /// A view model built from the program's services, not started.
        /// </summary>
        public T ViewModel<T>() => ActivatorUtilities.CreateInstance<T>(Context.Services);

        public async Task<T> Open<T>() where T : BaseViewModel
        {
            var viewModel = ViewModel<T>();
            await viewModel.Init();
            return viewModel;
        }

        public async Task<T> Open<T, TParameter>(TParameter parameter) where T : BaseViewModel<TParameter>
        {
            var viewModel = ViewModel<T>();
            await viewModel.Init(parameter);
            return viewModel;
        }

        /// <summary>
        /// Waits for what a command started without awaiting to come true.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        public ValueTask DisposeAsync() => Context.DisposeAsync();
    }
}
