/*
 * Shows a title and message in a modal with one OK button, built on LayoutModal, and lets callers
 * await whether the user acted on it. Visibility goes through BoundIsShown, whose setter raises
 * IsShownChanged and, on a close, marks the result available and cancels the token that
 * AwaitResult waits on. AwaitResult can show the modal itself and then waits for that cancellation
 * or for its timeout. Each visibility change ends in Update, which re-renders this component and
 * then the layout.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using com.evrivo.lib.modals.Interfaces;

namespace com.evrivo.lib.modals.GenericModals
{
    public partial class InfoModal : ComponentBase, IResultModal<bool>, IDisposable
    {
        [Parameter] public string Title { get; set; }
        [Parameter] public string Message { get; set; }
        [Parameter] public string ValidationBtnText { get; set; }
        [Parameter] public Action OnClickOk { get; set; }

        //Bindable shortcuts
        [Parameter] public bool IsShown { get; set; }
        public bool BoundIsShown
        {
            get { return IsShown; }
            set
            {
                // Only a real shown-to-hidden change counts as an answer; closing without OK
                // leaves Result false, so AwaitResult then returns false.
                if (value == false && value != IsShown)
                {
                    ResultAvailable = true;
                    _resultCancelation.Cancel();
                }

                // Notifies the parent for two-way binding; IsShown is also set here so the getter
                // reflects the change before the parent passes it back.
                IsShownChanged.InvokeAsync(value);
                IsShown = value;
            }
        }
        [Parameter] public EventCallback<bool> IsShownChanged { get; set; }


        [Parameter] public bool CloseOnClickOutside { get; set; }

        // Layout Delegation
        [Parameter]
        public string Class { get; set; } = "mediumModal";
        [Parameter]
        public string HeaderClass { get; set; } = "headerPopUp";
        [Parameter]
        public string BodyClass { get; set; } = "bodyPopUp";
        [Parameter]
        public string FooterClass { get; set; } = "footerPopUp";

        LayoutModal _layoutPopUp { get; set; }

        void _onclickOk()
        {
            Result = true;
            // When a callback is given, closing the modal is left to it; otherwise OK hides the
            // modal, which ends a pending AwaitResult.
            if (OnClickOk != null)
            {
                OnClickOk?.Invoke();
            }
            else
            {
                BoundIsShown = false;
            }
        }

        public void ShowException(Exception e)
        {
            // Replaces any earlier OnClickOk, so afterwards OK only hides the modal.
            OnClickOk = () => { BoundIsShown = false; };
            Message = e.Message;
            BoundIsShown = true;
        }

        public override async Task SetParametersAsync(ParameterView parameters)
        {
            // Compared before base applies parameters, because afterwards IsShown already holds
            // the new value.
            bool isShownUpdated = parameters.TryGetValue<bool>(nameof(IsShown), out var newShown)
                && newShown != IsShown;

            await base.SetParametersAsync(parameters);

            if(isShownUpdated)
            {
                await Update();
            }
        }

        async Task Update()
        {
            StateHasChanged();
            // Yields one millisecond so the render can run before the layout updates.
            await Task.Delay(1);
            await _layoutPopUp.Update();
        }


        #region IResultModal Interface
        CancellationTokenSource _resultCancelation = new CancellationTokenSource();

        public bool ResultAvailable { get; internal set; }

        public bool Result { get; internal set; }

        public async Task<bool> AwaitResult(bool forceShow = true, long Timeout = TimeSpan.TicksPerHour)
        {
            if (BoundIsShown == false & forceShow)
            {
                await ResetResult();
                BoundIsShown = true;
                await Update();
            }

            // A token cancelled by an earlier close would end the next wait at once, so it is
            // replaced.
            if (_resultCancelation.IsCancellationRequested)
            {
                _resultCancelation.Dispose();
                _resultCancelation = new CancellationTokenSource();
            }

            if (ResultAvailable is false)
            {
                try
                {
                    // Timeout is in ticks: TimeSpan.TicksPerHour gives one hour, TicksPerSecond *
                    // 30 gives 30 seconds; a close through BoundIsShown ends the wait early.
                    await Task.Delay(new TimeSpan(Timeout), _resultCancelation.Token);
                }
                catch (TaskCanceledException)
                {
                }
            }
           
            if (ResultAvailable is false)
                throw new TimeoutException();

            return Result;
        }

        public async Task ResetResult()
        {
            Result = false;
            ResultAvailable = false;
            await Update();
        }

        public void Dispose()
        {
            _resultCancelation.Dispose();
        }
        #endregion
    }
}
