/*
 * Base for every onboarding step. It holds the owning Onboarding, the presenter the step was
 * entered with, an animation-completed flag and a one-shot timer. Steps usually start the timer in
 * AnimationCompleted and react in OnTimer. StateExit clears the flag, stops the timer and raises
 * OnboardingError.None. The device and button handlers do nothing unless a step overrides them.
 */
using FenleRix.Util;
using TaltaRel;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight;

namespace CyriLia
{
    internal abstract class OnboardingState : ViewModelBase
    {
        protected OnboardingState(Onboarding onboarding)
        {
            Onboarding = onboarding;
        }

        public Onboarding Onboarding { get; private set; }

        /// <summary>
        /// Set by AnimationCompleted and cleared by StateExit; button handlers check it so presses
        /// during an animation are ignored.
        /// </summary>
        protected bool _animationCompleted = false;

        private DeviceArrivedEventArgs _presenter;
        public DeviceArrivedEventArgs Presenter
        {
            get { return _presenter; }
            private set
            {
                var old = _presenter;
                var @new = value;
                // Only a different value raises PropertyChanged for bindings.
                if (old != @new)
                {
                    _presenter = @new;
                    RaisePropertyChanged("Presenter");
                }
            }
        }

        public virtual void StateEntry(DeviceArrivedEventArgs presenter)
        {
            Presenter = presenter;
        }

        public virtual void StateExit()
        {
            _animationCompleted = false;
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }
            Onboarding.RaiseError(this, OnboardingError.None);
        }

        public virtual void AnimationCompleted()
        {
            _animationCompleted = true;
        }

        public virtual void ButtonPress(BosphorusButton button)
        {
        }

        public virtual void ButtonLongPress(BosphorusButton button)
        {
        }

        public virtual void ButtonRelease(BosphorusButton button)
        {
        }

        public virtual void ReceiverArrived(DeviceArrivedEventArgs receiver)
        {
        }

        public virtual void ReceiverDeparted()
        {
        }

        private Timer _timer;
        /// <summary>
        /// Each call creates a new one-shot timer in _timer, which the tick handler stops and
        /// disposes before acting.
        /// </summary>
        public void StartTimer(int timeoutMs)
        {
            _timer = new Timer(timeoutMs);
            _timer.Elapsed += (sender, e) =>
            {
                _timer.Stop();
                _timer.Dispose();
                // System.Timers.Timer fires on a thread-pool thread, so OnTimer is marshalled to
                // the UI dispatcher. The state is checked again there in case a transition
                // happened while the call was queued.
                if (Onboarding.State == this)
                {
                    var app = Application.Current;
                    // With no current Application or dispatcher, the tick is dropped.
                    app?.Dispatcher?.Invoke(() =>
                    {
                        if (Onboarding.State == this)
                        {
                            OnTimer();
                        }
                    });
                }
            };
            _timer.Start();
        }

        protected virtual void OnTimer()
        {
        }

        public virtual void PresenterArrived(DeviceArrivedEventArgs presenter)
        {
        }

        public virtual void PresenterDeparted(DeviceArrivedEventArgs presenter)
        {
        }
    }
}
