/*
 * Frames header, body and footer fragments with CSS classes around a BaseModal and passes
 * visibility and refresh requests on to it. InfoModal.Update calls Update here, which re-renders
 * this layout and then the BaseModal.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace com.evrivo.lib.modals.GenericModals
{
    public partial class LayoutModal
    {
        [Parameter] public bool CloseOnClickOutside { get; set; }
        [Parameter]
        public string HeaderClass { get; set; } = "headerPopUp";
        [Parameter]
        public string BodyClass { get; set; } = "bodyPopUp";
        [Parameter]
        public string FooterClass { get; set; } = "footerPopUp";
        [Parameter]
        public string Class { get; set; } = "mediumModal";

        [Parameter]
        public RenderFragment Header { get; set; }
        [Parameter]
        public RenderFragment Body { get; set; }
        [Parameter]
        public RenderFragment Footer { get; set; }

        [Parameter] public bool IsShown { get; set; }
        public bool BoundIsShown
        {
            get { return IsShown; }
            // Only raises IsShownChanged; IsShown changes when the parent passes the new value
            // back.
            set { IsShownChanged.InvokeAsync(value); }
        }
        [Parameter] public EventCallback<bool> IsShownChanged { get; set; }

        private BaseModal _baseModal;

        public async Task Update()
        {
            StateHasChanged();
            // The one-millisecond delay lets the render run before BaseModal updates.
            await Task.Delay(1);
            await _baseModal.Update();
        }
    }
}
