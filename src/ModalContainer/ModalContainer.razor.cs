/*
 * Cascades itself under the name ModalContainer, so each BaseModal can add or remove itself in
 * Modals. It renders the page's child content, then one overlay per shown modal, in list order.
 * The overlay's z-index comes from the modal's position in the list. A click on the overlay counts
 * as a click outside. The inner div stops that click from spreading, so clicks inside the modal do
 * not close it.
 */
using com.evrivo.lib.modals.GenericModals;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace com.evrivo.lib.modals
{
	public class ModalContainer : ComponentBase
	{
		public List<BaseModal> Modals = new List<BaseModal>();

		public int Position { get; set; }

		[Parameter]
		public RenderFragment ChildContent { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<CascadingValue<ModalContainer>>(0);
			builder.AddAttribute(1, "Value", this);
			builder.AddAttribute(2, "Name", nameof(ModalContainer));
			builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
			{
				content.AddContent(3, ChildContent);
				content.OpenElement(4, "div");
				content.AddAttribute(5, "class", "modalsGeneralContainer");
				foreach (BaseModal modal in Modals)
				{
					if (!modal.IsShown)
						continue;

					content.OpenElement(6, "div");
					// The marker goes only to the last modal in the list, which is the most
					// recently added one.
					content.AddAttribute(7, "class", "modalContainer " + (Modals.Last() == modal ? "firstModalContainer" : ""));
					content.AddAttribute(8, "style", "z-index: " + modal.ZIndex);
					content.AddAttribute(9, "onclick", (Action)(() => OutsideClick(modal)));
					content.OpenElement(10, "div");
					content.AddAttribute(11, "class", "modalEvrivo " + modal.Class);
					content.AddEventStopPropagationAttribute(12, "onclick", true);
					content.AddContent(13, modal.ChildContent);
					content.CloseElement();
					content.CloseElement();
				}
				content.CloseElement();
			}));
			builder.CloseComponent();
		}

		private void OutsideClick(BaseModal modal)
		{
			if (modal.CloseOnClickOutside)
			{
				// This only sends a request through the modal's IsShownChanged. The modal's parent
				// decides whether it hides.
				modal.BoundIsShown = false;
			}
		}

		public async void Update()
		{
			StateHasChanged();
			await Task.Delay(1);
		}

		public void Clear()
		{
			// The loop runs over a copy, because hiding can remove entries from Modals through
			// BaseModal.IsShown while the loop is running.
			foreach (BaseModal modal in Modals.ToList())
			{
				modal.BoundIsShown = false;
			}
			Update();
		}
	}
}
