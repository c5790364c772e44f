/*
 * Draws an overlay with a loader element that is always in the markup, and IsLoading only switches
 * its inline display between flex and none, so toggling it changes just that attribute.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components
{
    public class WebLoader : ComponentBase
    {
        [Parameter]
        public bool IsLoading { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<style></style>\r\n\r\n\r\n\r\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "overlay");
            builder.AddAttribute(3, "style", IsLoading ? "display: flex;" : "display: none;");
            builder.AddMarkupContent(4, "<div class=\"loader\"></div>");
            builder.CloseElement();
        }
    }
}
