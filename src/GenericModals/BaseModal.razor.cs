/*
 * Keeps a modal's content registered in the cascaded ModalContainer, which draws it. The modal
 * sits in the container's Modals list while shown and is removed when hidden. Its stacking order
 * comes from its position in that list. A change of IsShown reaches the parent through
 * IsShownChanged, and the parent then writes IsShown back as a parameter.
 */
using Microsoft.AspNetCore.Components;

namespace com.evrivo.lib.modals.GenericModals
{
	public class BaseModal : ComponentBase
	{
		[Parameter]
		public RenderFragment ChildContent { get; set; }

		[Parameter]
		public string Class { get; set; } = "mediumModal";

		[Parameter]
		public bool CloseOnClickOutside { get; set; } = true;

		/// <summary>
		/// Controls the modals presence and position in the modal "stack"
		/// </summary>
		[CascadingParameter(Name = nameof(ModalContainer))]
		public ModalContainer Layout
		{
			get => _modalContainer;
			// When the container arrives after IsShown was already true, the modal registers now
			// and reports its state to the parent through IsShownChanged.
			set
			{
				if (_modalContainer != value)
				{
					_modalContainer = value;
					if (_isShown == true) _modalContainer.Modals.Add(this);
					BoundIsShown = _isShown ?? false;
				}
			}
		}
		private ModalContainer _modalContainer;

		/// <summary>
		/// Controls modal z-index
		/// </summary>
		public int ZIndex => 1000 + (_modalContainer?.Modals.IndexOf(this) ?? -1);

		[Parameter]
		public bool IsShown
		{
			get
			{
				if (_isShown is null)
					_isShown = _modalContainer?.Modals.Contains(this) ?? false;
				return _isShown.Value;
			}
			set
			{
				if (_modalContainer is not null)
				{
					// Checking !IsShown keeps one modal from being added twice to Modals.
					if (value && !IsShown) _modalContainer.Modals.Add(this);
					if (!value) _modalContainer.Modals.Remove(this);
				}
				_isShown = value;
			}
		}
		public bool? _isShown;

		[Parameter]
		public EventCallback<bool> IsShownChanged { get; set; }
		public bool BoundIsShown
		{
			get => IsShown;
			set => IsShownChanged.InvokeAsync(value);
		}

		public async Task Update()
		{
			StateHasChanged();
			_modalContainer?.Update();
			await Task.Delay(1);
		}

		public override async Task SetParametersAsync(ParameterView parameters)
		{
			// This must run before base.SetParametersAsync, because the base call overwrites
			// IsShown and the comparison would always be equal.
			bool isShownUpdated = parameters.TryGetValue(nameof(IsShown), out bool newShown) && newShown != IsShown;
			await base.SetParametersAsync(parameters);

			// if IsShown requested a refresh, update
			if (isShownUpdated)
				await Update();
		}
	}
}
