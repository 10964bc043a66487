/*
 * Builds a dialog from a LayoutModal with three fragments. The header holds the title and, in
 * CloseInHeader mode, a close button. The body holds the caller's content. The footer holds the
 * close and validate buttons. Each button either runs the action the caller supplied or, when none
 * is given, asks the parent to hide the dialog through IsShownChanged. Showing is two-way bound:
 * the LayoutModal's hide requests pass through this component to its own parent. DisplayOpt and
 * ReadOnly decide which buttons appear.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace com.evrivo.lib.modals.GenericModals
{
	public class FormModal : ComponentBase
	{
		[Parameter]
		public string Title { get; set; }

		[Parameter]
		public RenderFragment ChildContent { get; set; }

		/// <summary>
		/// This is set only by the reference capture during rendering, so Update needs at least one
		/// render first.
		/// </summary>
		private LayoutModal _layoutPopUp { get; set; }


		/// <summary>
		/// Paramètre pour le bouton Annuler
		/// </summary>
		[Parameter]
		public Action OnClickAnnuler { get; set; }
		/// <summary>
		/// Paramètre pour le bouton Valider
		/// </summary>
		[Parameter]
		public Action OnClickValider { get; set; }
		[Parameter]
		public DisplayOption DisplayOpt { get; set; } = DisplayOption.Default;

		[Parameter]
		public string Class { get; set; } = "mediumModal";
		[Parameter]
		public string ValidationBtnText { get; set; } = "Valider";

		[Parameter]
		public string FermerBtnText { get; set; } = "Fermer";

		/// <summary>
		/// Permet de choisir la class pour les styles css du header (Pour chaque section de la boite de dialogue)
		/// </summary>
		[Parameter]
		public string HeaderClass { get; set; } = "headerPopUp";

		/// <summary>
		/// Permet de choisir la class pour les styles css du body (Pour chaque section de la boite de dialogue)
		/// </summary>
		[Parameter]
		public string BodyClass { get; set; } = "bodyPopUp";

		/// <summary>
		/// Permet de choisir la class pour les styles css du footer (Pour chaque section de la boite de dialogue)
		/// </summary>
		[Parameter]
		public string FooterClass { get; set; } = "footerPopUp";

		#region paramètres pour IsShown :
		private bool _isShown;
		[Parameter]
		public bool IsShown
		{
            get =>  _isShown;
			set
			{
				_isShown = value;
				// Every assignment re-renders, even when the parameter value has not changed.
				StateHasChanged();
			}
        }
        public bool BoundIsShown
        {
            get => IsShown;
            // This does not change _isShown. The dialog stays open until the parent passes false
            // back as IsShown.
            set
            {
                IsShownChanged.InvokeAsync(value);
            }
        }
		[Parameter]
		public EventCallback<bool> IsShownChanged { get; set; }
        #endregion paramètres pour IsShown
        [Parameter]
		public bool CloseOnClickOutside { get; set; }

		/// <summary>
		/// Control if the modal content is editable or not 
		/// </summary>
		[Parameter]
		public bool ReadOnly { get; set; } = false;

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<LayoutModal>(0);
			builder.AddAttribute(1, "CloseOnClickOutside", CloseOnClickOutside);
			builder.AddAttribute(2, "Class", Class);
			builder.AddAttribute(3, "HeaderClass", HeaderClass);
			builder.AddAttribute(4, "BodyClass", BodyClass);
			builder.AddAttribute(5, "FooterClass", FooterClass);
			builder.AddAttribute(6, "IsShown", BoundIsShown);
			builder.AddAttribute(7, "IsShownChanged", EventCallback.Factory.Create<bool>(this, value => BoundIsShown = value));
			builder.AddAttribute(8, "Header", (RenderFragment)(header =>
			{
				header.OpenElement(9, "h3");
				header.AddContent(10, Title);
				header.CloseElement();
				// Sequence numbers 25 to 29 are placed after the footer's numbers, so each element
				// keeps a unique position in the render tree.
				if (DisplayOpt == DisplayOption.CloseInHeader)
				{
					header.OpenElement(25, "button");
					header.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _onclickAnnuler));
					header.AddAttribute(27, "class", "btn btn-cancel-color");
					header.AddAttribute(28, "style", "color: var(--font-th-color)");
					header.AddContent(29, FermerBtnText);
					header.CloseElement();
				}
			}));
			builder.AddAttribute(11, "Body", (RenderFragment)(body =>
			{
				body.AddContent(12, ChildContent);
			}));
			builder.AddAttribute(13, "Footer", (RenderFragment)(footer =>
			{
				// Only Default puts the close button in the footer. HideClose matches neither this
				// test nor the header test, so it shows no close button at all.
				if (DisplayOpt == DisplayOption.Default)
				{
					footer.OpenElement(14, "button");
					footer.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _onclickAnnuler));
					footer.AddAttribute(16, "class", "btn btn-cancel-color");
					footer.AddAttribute(17, "style", "color: var(--font-th-color)");
					footer.AddContent(18, FermerBtnText);
					footer.CloseElement();
				}
				// With ReadOnly true, no validate button is rendered, so OnClickValider cannot be
				// triggered from this dialog.
				if (!ReadOnly)
				{
					footer.OpenElement(19, "button");
					footer.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _onclickValider));
					footer.AddAttribute(21, "class", "btn btn-validate-color");
					footer.AddAttribute(22, "style", "color: var(--font-th-color)");
					footer.AddContent(23, ValidationBtnText);
					footer.CloseElement();
				}
			}));
			builder.AddComponentReferenceCapture(24, reference => _layoutPopUp = (LayoutModal)reference);
			builder.CloseComponent();
		}

		/// <summary>
		/// When a handler is supplied, the dialog does not close by itself. Closing is left to the
		/// handler.
		/// </summary>
		private void _onclickAnnuler()
		{
			if (OnClickAnnuler != null)
			{
				OnClickAnnuler?.Invoke();
				return;
			}
			BoundIsShown = false;
		}

		private void _onclickValider()
		{
			if (OnClickValider != null)
			{
				OnClickValider?.Invoke();
				return;
			}
			BoundIsShown = false;
		}

		/// <summary>
		/// This re-renders, yields for one millisecond, and then asks the LayoutModal to refresh.
		/// </summary>
		public async Task Update()
		{
			StateHasChanged();
			await Task.Delay(1);
			await _layoutPopUp.Update();
		}

		public enum DisplayOption
		{
			Default = 0,
			CloseInHeader = 1,
			HideClose = 2,
		}
	}
}
