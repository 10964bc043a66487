/*
 * Shows an error message in an InfoModal and passes the result members through to that inner
 * modal. IsShown flows down as a parameter, and a hide request goes back up to the parent through
 * IsShownChanged. ShowException fills the message from an exception and asks to be shown. The
 * inner modal is known only through the reference captured while rendering, so every member that
 * forwards to it needs at least one render first.
 */
using com.evrivo.lib.modals.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace com.evrivo.lib.modals.GenericModals
{
	public class ErrorModal : ComponentBase, IResultModal<bool>, IDisposable
	{
		[Parameter]
		public string Title { get; set; } = "Error";

		[Parameter]
		public string Message { get; set; }


		[Parameter]
		public string ValidationBtnText { get; set; }
		[Parameter]
		public Action OnClickOk { get; set; }


		#region paramètres pour IsShown :
		/// <summary>
		/// Paramètres de la couche du dessous
		/// </summary>
		[Parameter]
		public bool IsShown { get; set; }
		[Parameter]
		public EventCallback<bool> IsShownChanged { get; set; }
		/// <summary>
		/// The setter only asks the parent for a new value. IsShown changes when the parent passes
		/// it back as a parameter.
		/// </summary>
		public bool BoundIsShown
		{
			get => IsShown;
			set
			{
				IsShownChanged.InvokeAsync(value);
			}
		}
		#endregion paramètres pour IsShown
		[Parameter]
		public bool CloseOnClickOutside { get; set; }

		[Parameter]
		public string Class { get; set; } = "mediumModal";

		[Parameter]
		public string HeaderClass { get; set; } = "headerPopUp";

		[Parameter]
		public string BodyClass { get; set; } = "bodyPopUp";

		[Parameter]
		public string FooterClass { get; set; } = "footerPopUp";

		private InfoModal _infoModal { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<InfoModal>(0);
			builder.AddAttribute(1, "Title", Title);
			builder.AddAttribute(2, "CloseOnClickOutside", CloseOnClickOutside);
			builder.AddAttribute(3, "OnClickOk", OnClickOk);
			builder.AddAttribute(4, "Message", Message);
			builder.AddAttribute(5, "IsShown", BoundIsShown);
			// The inner modal's close requests are sent through BoundIsShown, so the parent of
			// this component decides whether it hides.
			builder.AddAttribute(6, "IsShownChanged", EventCallback.Factory.Create<bool>(this, value => BoundIsShown = value));
			builder.AddAttribute(7, "ValidationBtnText", ValidationBtnText);
			builder.AddAttribute(8, "Class", Class);
			builder.AddAttribute(9, "HeaderClass", HeaderClass);
			builder.AddAttribute(10, "BodyClass", BodyClass);
			builder.AddAttribute(11, "FooterClass", FooterClass);
			builder.AddComponentReferenceCapture(12, reference => _infoModal = (InfoModal)reference);
			builder.CloseComponent();
		}

		private void _onclickOk()
		{
			if (OnClickOk != null)
			{
				OnClickOk?.Invoke();
				return;
			}
			BoundIsShown = false;
		}

		public void ShowException(Exception e)
		{
			// This replaces any OnClickOk given as a parameter. A click then hides the inner
			// InfoModal directly through its own BoundIsShown, without calling the outer handler.
			OnClickOk = () =>
			{
				_infoModal.BoundIsShown = false;
			};

			Message = e.Message;
			BoundIsShown = true;
		}

		public override async Task SetParametersAsync(ParameterView parameters)
		{
			// IsShown is compared before the base call assigns the new parameters. Otherwise a
			// change could not be detected.
			bool isShownUpdated = parameters.TryGetValue(nameof(IsShown), out bool newShown) && newShown != IsShown;
			await base.SetParametersAsync(parameters);

			// if IsShown requested a refresh, update
			if (isShownUpdated)
				await Update();

		}

		private async Task Update()
		{
			StateHasChanged();
			await Task.Delay(1);
		}

		/// <summary>
		/// Implement IResultModal<T>
		/// </summary>
		public bool ResultAvailable => _infoModal.ResultAvailable;
		public bool Result => _infoModal.Result;

		/// <summary>
		/// The message is stored first, then the wait is handed to the inner modal with the same
		/// forceShow and Timeout.
		/// </summary>
		public async Task<bool> AwaitResult(Exception e, bool forceShow = true, long Timeout = TimeSpan.TicksPerHour)
		{
			Message = e.Message;
			return await _infoModal.AwaitResult(forceShow, Timeout);
		}

		public async Task<bool> AwaitResult(bool forceShow = true, long Timeout = TimeSpan.TicksPerHour)
		{
			return await _infoModal.AwaitResult(forceShow, Timeout);
		}

		public async Task ResetResult()
		{
			await _infoModal.ResetResult();
		}

		public void Dispose()
		{
			_infoModal.Dispose();
		}
	}
}
