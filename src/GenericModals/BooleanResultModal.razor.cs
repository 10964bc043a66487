using com.evrivo.lib.modals.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace com.evrivo.lib.modals.GenericModals
{
	/// <summary>
	/// Yes/no dialog drawn through FormModal; AwaitResult lets a caller wait for the button
	/// pressed.
	/// </summary>
	public class BooleanResultModal : ComponentBase, IResultModal<bool>, IDisposable
	{
		[Parameter]
		public string Title { get; set; } = "Error";

		[Parameter]
		public string Message { get; set; }

		[Parameter]
		public Action OnClickTrue { get; set; }

		[Parameter]
		public Action OnClickFalse { get; set; }

		[Parameter]
		public string HeaderClass { get; set; } = "headerPopUp";

		[Parameter]
		public string BodyClass { get; set; } = "bodyPopUp";

		[Parameter]
		public string FooterClass { get; set; } = "footerPopUp";

		[Parameter]
		public string Class { get; set; } = "mediumModal";

		[Parameter]
		public string TrueBtnText { get; set; } = "Oui";
		[Parameter]
		public string FalseBtnText { get; set; } = "Non";

		[Parameter]
		public bool IsShown { get; set; }
		[Parameter]
		public EventCallback<bool> IsShownChanged { get; set; }
		public bool BoundIsShown
		{
			get => IsShown;
			set
			{
				// Only a real close (shown to hidden) releases a pending AwaitResult, which then
				// returns Result as it stands, false after ResetResult if no button was pressed.
				if (!value && value != IsShown)
				{
					ResultAvailable = true;                 // On n'attend plus le résultat
					_resultCancelation.Cancel();            // Ca coupe la fonction pour attendre un résultat
				}
				IsShownChanged.InvokeAsync(value);
				IsShown = value;
			}
		}
		[Parameter]
		public bool CloseOnClickOutside { get; set; }

		private FormModal _formModal { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<FormModal>(0);
			builder.AddAttribute(1, "Title", Title);
			builder.AddAttribute(2, "CloseOnClickOutside", CloseOnClickOutside);
			builder.AddAttribute(3, "ValidationBtnText", TrueBtnText);
			builder.AddAttribute(4, "FermerBtnText", FalseBtnText);
			builder.AddAttribute(5, "Class", Class);
			builder.AddAttribute(6, "HeaderClass", HeaderClass);
			builder.AddAttribute(7, "BodyClass", BodyClass);
			builder.AddAttribute(8, "FooterClass", FooterClass);
			builder.AddAttribute(9, "OnClickValider", (Action)_onClickTrue);
			builder.AddAttribute(10, "OnClickAnnuler", (Action)_onClickFalse);
			builder.AddAttribute(11, "IsShown", BoundIsShown);
			builder.AddAttribute(12, "IsShownChanged", EventCallback.Factory.Create<bool>(this, value => BoundIsShown = value));
			builder.AddAttribute(13, "ChildContent", (RenderFragment)(content =>
			{
				content.OpenElement(14, "div");
				content.AddAttribute(15, "class", "booleanResultModalMessage");
				content.AddContent(16, Message);
				content.CloseElement();
			}));
			builder.AddComponentReferenceCapture(17, reference => _formModal = (FormModal)reference);
			builder.CloseComponent();
		}

		private async void _onClickTrue()
		{
			// Result is set before the callback or the close, so a waiter resumed by the close
			// sees this button's value.
			Result = true;
			if (OnClickTrue != null)
			{
				OnClickTrue?.Invoke();
			}
			else
			{
				// Without a callback the button closes the modal, ending any wait; a supplied
				// callback must close it itself for AwaitResult to return.
				BoundIsShown = false;
			}
			await Update();
		}
		private async void _onClickFalse()
		{
			Result = false;
			if (OnClickFalse != null)
			{
				OnClickFalse?.Invoke();
			}
			else
			{
				BoundIsShown = false;
			}
			await Update();
		}
		public override async Task SetParametersAsync(ParameterView parameters)
		{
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
		/// On utilise les bool ResultAvailable et Result pour mettre et au même endroit.
		/// AwaitResult utilise la propriété Result, il faut alors que cette propriété soit égale au résultat du popup
		/// </summary>
		public bool ResultAvailable { get; internal set; }
		public bool Result { get; internal set; }

		/// <summary>
		/// Attend qu'un résultat soit fourni (l'utilisateur appuis sur un bouton y répondant)
		/// </summary>
		public async Task<bool> AwaitResult(bool forceShow = true, long Timeout = TimeSpan.TicksPerHour)
		{
			// Opening here resets first, so a result from an earlier showing is not returned.
			if (!BoundIsShown & forceShow)
			{
				// Mettre à jour le paramètre Result ici.
				await ResetResult();
				BoundIsShown = true;
				await Update();
			}
			// A cancelled source stays cancelled; without a fresh one the next wait would end at
			// once.
			if (_resultCancelation.IsCancellationRequested)
			{
				// Il faut remettre un nouveau token pour attendre un nouveau résultat (si le ResultAvailable à changer en retour de l'attente de résultat précédente)
				_resultCancelation.Dispose();
				_resultCancelation = new CancellationTokenSource();
			}
			if (!ResultAvailable)
			{
				try
				{
					// On peut interromps cette fonction au changement de valeur de la propriété ResultAvailable
					await Task.Delay(new TimeSpan(Timeout), _resultCancelation.Token);
				}
				catch (TaskCanceledException)
				{
					// On a interromp le délais car le ResultAvailable est passé à true dans le OutSideClick (si IsShown a été changé to false)
				}
			}
			// Still no result here means the delay ran to its end.
			if (!ResultAvailable)
				throw new TimeoutException();
			return Result;
		}

		public async Task ResetResult()
		{
			Result = false;
			ResultAvailable = false;
			await Update();
		}

		private CancellationTokenSource _resultCancelation = new CancellationTokenSource();
		public void Dispose()
		{
			_resultCancelation.Dispose();
		}
	}
}
