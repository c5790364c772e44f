using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace QuavoBex.Sales.Examples.BackOffice
{
    /// <summary>
    /// The browser's local storage for a program without a browser: answers Blazored's
    /// localStorage calls from memory. Other script functions answer nothing: null, or the
    /// default of a value type.
    /// </summary>
    public sealed class ConsoleJSRuntime : IJSRuntime
    {
        private readonly Dictionary<string, string> _items = new Dictionary<string, string>();

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args) => InvokeAsync<TValue>(identifier, CancellationToken.None, args);

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object[] args)
        {
            object result = null;
            switch (identifier)
            {
                case "localStorage.getItem":
                    result = _items.GetValueOrDefault((string)args[0]);
                    break;
                case "localStorage.setItem":
                    _items[(string)args[0]] = (string)args[1];
                    break;
                case "localStorage.removeItem":
                    _items.Remove((string)args[0]);
                    break;
                case "localStorage.clear":
                    _items.Clear();
                    break;
            }
            return ValueTask.FromResult(result == null ? default : (TValue)result);
        }
    }

    /// <summary>
    /// Addresses for a program without a browser: navigating only changes Uri.
    /// </summary>
    public sealed class ConsoleNavigationManager : NavigationManager
    {
        public ConsoleNavigationManager()
        {
            Initialize("http://localhost/", "http://localhost/");
        }

        protected override void NavigateToCore(string uri, NavigationOptions options)
        {
            Uri = ToAbsoluteUri(uri).ToString();
        }
    }
}
