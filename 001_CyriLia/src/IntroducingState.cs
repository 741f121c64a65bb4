/*
 * Chooses where the presenter walkthrough starts, two seconds after the introduction animation.
 * With App.forceFullPath it always goes to Charge. Otherwise it takes one device 439555 from the
 * presenter list, preferring USB over Bluetooth, and routes it. A disconnected device goes to
 * Connect; a connected device at charge 5 or less goes to Charging or Charge depending on whether
 * it is charging; any other connected device goes to StartTour. With no such presenter it goes to
 * Connect if any receiver is known, and to Charge if not.
 */
using System.Linq;
using TaltaRel;
using FenleRix.Util;

namespace CyriLia
{
    internal sealed class IntroducingState : OnboardingState
    {
        public IntroducingState(Onboarding onboarding)
            : base(onboarding)
        {
        }

        public override void AnimationCompleted()
        {
            base.AnimationCompleted();
            StartTimer(2000);
        }

        protected override void OnTimer()
        {
            Logger.Instance.LogInfo(string.Format("OnTimer() App.forceFullPath:{0}", App.forceFullPath));
            if (App.forceFullPath)
                Onboarding.SetState(Onboarding.Charge);
            else
            {
                // The filter is lazy, so each Count() and First() below re-enumerates
                // Onboarding.Presenters.
                var b615presenters = Onboarding.Presenters.Where(p => p.DeviceId == 439555u);
                if (b615presenters.Count() > 0)
                {
                    // pick the 1st presenter
                    var usbPresenters = b615presenters.Where(presenter => presenter.ConnectivityType == FenleRix.IPC.Types.ConnectionType.USB);
                    if (usbPresenters.Count() > 0)
                    {
                        // The first USB match in list order is used and any further USB presenters
                        // are ignored. For example, a connected presenter at charge 3 that is not
                        // charging goes to Charge, while one at charge 40 goes to StartTour.
                        var presenter = usbPresenters.First();
                        if (presenter.IsConnected())
                        {
                            if (presenter.HasBatteryCritical())
                            {
                                if (presenter.IsCharging())
                                {
                                    Onboarding.SetState(Onboarding.Charging, presenter);
                                }
                                else
                                {
                                    Onboarding.SetState(Onboarding.Charge, presenter);
                                }
                            }
                            else
                            {
                                Onboarding.SetState(Onboarding.StartTour, presenter);
                            }
                        }
                        else
                        {
                            Onboarding.SetState(Onboarding.Connect, presenter);
                        }
                    }
                    else
                    {
                        // Bluetooth is checked only when no USB presenter 439555 exists, and it
                        // applies the same routing.
                        var bluetoothPresenters = b615presenters.Where(presenter => presenter.ConnectivityType == FenleRix.IPC.Types.ConnectionType.Bluetooth);
                        if (bluetoothPresenters.Count() > 0)
                        {
                            var presenter = bluetoothPresenters.First();
                            if (presenter.IsConnected())
                            {
                                if (presenter.HasBatteryCritical())
                                {
                                    if (presenter.IsCharging())
                                    {
                                        Onboarding.SetState(Onboarding.Charging, presenter);
                                    }
                                    else
                                    {
                                        Onboarding.SetState(Onboarding.Charge, presenter);
                                    }
                                }
                                else
                                {
                                    Onboarding.SetState(Onboarding.StartTour, presenter);
                                }
                            }
                            else
                            {
                                Onboarding.SetState(Onboarding.Connect, presenter);
                            }
                        }
                        else
                        {
                            // A presenter 439555 that is neither USB nor Bluetooth lands here and
                            // goes to Charge without a presenter.
                            Onboarding.SetState(Onboarding.Charge);
                        }
                    }
                }
                else
                {
                    // there is no presenter, check if there is a receiver
                    var receivers = Onboarding.Receivers;
                    // Any known receiver counts here, connected or not.
                    if (receivers.Any())
                    {
                        Onboarding.SetState(Onboarding.Connect);
                    }
                    else
                    {
                        Onboarding.SetState(Onboarding.Charge);
                    }
                }
            }
        }
    }
}
