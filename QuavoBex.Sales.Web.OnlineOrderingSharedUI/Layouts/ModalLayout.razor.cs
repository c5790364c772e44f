using Blazored.Modal;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts
{
    /// <summary>
    /// Layout for content shown inside a Blazored modal; re-renders when the shared view model
    /// reports a change and closes itself when the navigation service raises its hide-popup event.
    /// </summary>
    public class ModalLayout : LayoutComponentBase, IDisposable
    {
        [Inject]
        private INavService _navService { get; set; }
        [Inject]
        private BasicViewModel vm { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Parameter]
        public RenderFragment PageContent { get; set; }
        [CascadingParameter] BlazoredModalInstance BlazoredModalInstance { get; set; }
        public bool IsInitializing { get; set; } = false;

        /// <summary>
        /// The view model and hide-popup handlers attached here leave with the layout.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            // While this flag is set BuildRenderTree emits nothing, so the StateHasChanged below
            // renders an empty tree.
            IsInitializing = true;
            vm.PropertyHasChanged += OnPropertyChangeHandler;
            _navService.HidePopupEvent += close;
            // Marks the popup as open for the navigation service; Dispose clears it once no
            // modal's layout is left.
            _navService.IsPopUpInUse = true;
            StateHasChanged();
            IsInitializing = false;
            return base.OnInitializedAsync();
        }


        /// <summary>
        /// Cancelling closes the modal; with no cascaded modal instance the hide request is
        /// ignored.
        /// </summary>
        async void close()
        {
            if (BlazoredModalInstance != null)
            {
                await BlazoredModalInstance.CancelAsync();
            }
        }
        async void OnPropertyChangeHandler()
        {
            // The view model event may be raised off the renderer's synchronization context, so
            // the re-render is marshalled through InvokeAsync.
            await InvokeAsync(() =>
            {
                StateHasChanged();
                return;
            });
        }
        /// <summary>
        /// A modal that closes itself leaves the navigation service too: the popup stays in use
        /// only while another modal's layout is still open.
        /// </summary>
        public void Dispose()
        {
            vm.PropertyHasChanged -= OnPropertyChangeHandler;
            _navService.HidePopupEvent -= close;
            _navService.IsPopUpInUse = _navService.HidePopupEvent != null;
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {


            if (!IsInitializing)
            {
                __builder.AddContent(0, PageContent);
            }
        }

    }

}
