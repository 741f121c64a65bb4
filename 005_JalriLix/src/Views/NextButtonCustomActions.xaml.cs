/*
 * Lets the user record a keystroke for the next-button custom action by installing a low-level
 * keyboard hook while the keystroke box is focused or clicked. The hook collects virtual-key codes
 * into the shared static Keys list and swallows key presses, while plain key releases go on to the
 * next hook, so the WPF KeyUp handlers then call SaveKeystrokeToCustomAction. Saving filters the
 * codes, shows them through KeystrokeToStringConverter, passes them as a comma-separated string to
 * MainViewModel on the dispatcher, and after that completes ResetCustomKeystroke removes the hook.
 * Loading, losing focus, application deactivation and the back button also reset, so the hook
 * exists only while a keystroke is being captured.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using JalriLix.Util;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JalriLix.Controls;
using JalriLix.Converters;
using JalriLix.ViewModel;

namespace JalriLix.Views
{
    /// <summary>
    /// Interaction logic for NextButtonCustomActions.xaml
    /// </summary>
    public partial class NextButtonCustomActions : NavigatedControl
    {
        private const int WM_KEYDOWN = 0x0100;

        /// <summary>
        /// Kept in a static field so the delegate handed to SetWindowsHookEx stays reachable for as
        /// long as the unmanaged hook can call it.
        /// </summary>
        private static readonly HookManager.LowLevelKeyboardProcDelegate LowLevelKeyboardProcReference = LowLevelKeyboardProc;

        /// <summary>
        /// Virtual-key codes gathered by the hook since the last save; shared by every instance
        /// because the hook callback is static, and emptied at the end of each save.
        /// </summary>
        public static List<int> Keys = new List<int>();


        public NextButtonCustomActions()
        {
            this.InitializeComponent();
            Loaded += CustomActions_Loaded;
            Application.Current.Deactivated += Current_Deactivated;
            // SpecialKeyPressed is static, so subscribing here is how the static hook callback
            // reaches this instance's save logic.
            SpecialKeyPressed += CustomActions_SpecialKeyPressed;
            KeyUp += NextButtonCustomActions_KeyUp;
            BackButtonClicked += NextButtonCustomActions_BackButtonClicked;
            IsVisibleChanged += NextButtonCustomActions_IsVisibleChanged;
        }

        private void NextButtonCustomActions_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only on becoming visible, and only when a keystroke is already stored, is the box
            // refilled; otherwise its text is left as it was.
            if (IsVisible)
            {
                var vm = DataContext as MainViewModel;
                if (vm != null)
                {
                    if (vm.NextButtonCustomKeystroke != null)
                    {
                        KeystrokeToStringConverter _converter = new KeystrokeToStringConverter();
                        KeyStroke_TextBox.Text = (string)_converter.Convert(vm.NextButtonCustomKeystroke, typeof(string), null, null);
                    }
                }
            }
        }

        private void KeyStrokeTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left:
                    break;
            }
        }

        private void CustomKeystroke_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            CustomKeystroke_Grid.Tag = "MouseDown";
            // Reuses the focus handler to select the custom-keystroke action, clear the box and
            // install the hook; the null arguments are fine because that handler never reads them.
            KeyStrokeTextBox_OnGotFocus(null, null);
        }

        private void CustomKeystroke_MouseLeave(object sender, MouseEventArgs e)
        {
            // The tag is cleared only when the pointer has left all six related elements, so
            // moving between parts of the same option keeps the "MouseDown" state.
            if (!(nextRadioButton.IsMouseOver || CustomStroke_MouseOver_Border.IsMouseOver || CustomKeystroke_Grid.IsMouseOver || CustomKeystroke_TextBlock.IsMouseOver || TypeKeystroke_TextBlock.IsMouseOver || KeyStroke_TextBox.IsMouseOver))
            {
                CustomKeystroke_Grid.Tag = "";
            }
        }

        private void KeyStrokeTextBox_OnKeyUp(object sender, KeyEventArgs e)
        {
           SaveKeystrokeToCustomAction();
        }


        private void SaveKeystrokeToCustomAction()
        {
            // Keeps all codes outside 32–90 but only the first code inside that range (digits and
            // letters fall in it). Example: 162, 65, 65, 66 becomes 162, 65, 66 after Distinct,
            // then 66 is dropped because 65 is already kept, giving 162, 65.
            Keys = Keys.Distinct().Aggregate(new List<int>(), (lst, c) =>
            {
                if (lst.Count(i => i >= 32 && i <= 90) > 0 && c >= 32 && c <= 90)//if there's one number or letter, skip the number or letter to avoid A A A etc
                    return lst;
                lst.Add(c);
                return lst;
            }).ToList();

            // With nothing captured the box text and the view model are left untouched.
            if (Keys.Count == 0)
                return;

            // The string is built before Keys is cleared below, and it is this string, not the
            // list, that the dispatched action captures.
            var val = string.Join(",", Keys);

            KeystrokeToStringConverter _converter = new KeystrokeToStringConverter();

            // Display entered keystroke in Custom Keystroke box
            KeyStroke_TextBox.Text = (string)_converter.Convert(Keys, typeof(string), null, null);

            // The assignment is queued on the dispatcher, so it runs after this method has cleared
            // Keys; the hook is removed only once it has run.
            var dispatchedTask = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var vm = DataContext as MainViewModel;
                if (vm != null)
                {
                    vm.AssignNextButtonCustomKeystroke(val);
                }
            }));
            dispatchedTask.Completed += dispatchedTask_Completed;

            // Clearing here starts the next capture from an empty list even while the hook is
            // still installed.
            Keys.Clear();
        }

        private void dispatchedTask_Completed(object sender, EventArgs e)
        {
            ResetCustomKeystroke();
        }

        private void KeyStrokeTextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MainViewModel;
            if (vm != null)
            {
                vm.CurrentCustomActionSelection = CustomActionEnum.CustomKeystroke;
                KeyStroke_TextBox.Text = "";
            }

            // Install the keyboard hook if needed.
            using (Process curProcess = Process.GetCurrentProcess())
            using (ProcessModule curModule = curProcess.MainModule)
            {
                // A zero handle means no hook is installed, so repeated focus or clicks never
                // stack a second hook.
                if (HookManager.intLLKey == 0)
                {
                    HookManager.intLLKey = HookManager.SetWindowsHookEx(HookManager.WH_KEYBOARD_LL, LowLevelKeyboardProcReference, HookManager.GetModuleHandle(curModule.ModuleName).ToInt64(), 0);
                }
            }
        }

        private void KeyStrokeTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            ResetCustomKeystroke();
        }



        /// <summary>
        /// Called for every key event while the hook is installed; returning 1 stops the event from
        /// going further, while CallNextHookEx lets it continue.
        /// </summary>
        public static int LowLevelKeyboardProc(int nCode, Int32 wParam, ref HookManager.KBDLLHOOKSTRUCT lParam)
        {
            Key k = KeyInterop.KeyFromVirtualKey(lParam.vkCode);
            // A negative nCode must be passed straight on without handling.
            if (nCode >= 0)
            {
                // Keys pressed with Alt held do not arrive as WM_KEYDOWN, so they are matched by
                // their flags instead: Alt down and not a release, whatever other bits (such as
                // the extended-key bit of an arrow key or right Alt) are set.
                if (wParam == WM_KEYDOWN || (lParam.flags & (HookManager.KBDLLHOOKSTRUCTFlags.LLKHF_ALTDOWN | HookManager.KBDLLHOOKSTRUCTFlags.LLKHF_UP)) == HookManager.KBDLLHOOKSTRUCTFlags.LLKHF_ALTDOWN)
                {
                    // A key already recorded, such as one repeating while held down, is swallowed
                    // without being added again.
                    if (Keys.Contains(lParam.vkCode))
                    {
                        return 1;
                    }

                    Keys.Add(lParam.vkCode);

                    // With Alt held the code is added a second time; Distinct in the save step
                    // removes the duplicate.
                    if ((lParam.flags & HookManager.KBDLLHOOKSTRUCTFlags.LLKHF_ALTDOWN) == HookManager.KBDLLHOOKSTRUCTFlags.LLKHF_ALTDOWN)
                    {
                        Keys.Add(lParam.vkCode);
                    }

                    // L together with either Windows key, and Delete below, raise
                    // SpecialKeyPressed so the keystroke is saved on the press itself instead of
                    // waiting for a KeyUp.
                    if (k.ToString().ToUpper() == "L")
                    {
                        if (Keys.Contains(KeyInterop.VirtualKeyFromKey(Key.LWin)) || Keys.Contains(KeyInterop.VirtualKeyFromKey(Key.RWin)))
                        {
                            if (SpecialKeyPressed != null)
                            {
                                SpecialKeyPressed(null, null);
                            }
                        }
                    }

                    if (k == Key.Delete)
                    {
                        if (SpecialKeyPressed != null)
                        {
                            SpecialKeyPressed(null, null);
                        }
                    }

                    //do not want to send message to windows
                    return 1;
                }
            }

            // Events not handled above, such as ordinary key releases, continue to other hooks and
            // the focused window, which is what lets the KeyUp handlers run.
            return HookManager.CallNextHookEx(0, nCode, wParam, ref lParam);
        }

        public static event EventHandler SpecialKeyPressed;
        /// <summary>
        /// Loaded event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomActions_Loaded(object sender, RoutedEventArgs e)
        {
            ResetCustomKeystroke();
        }
        /// <summary>
        /// Application deactivated event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Current_Deactivated(object sender, EventArgs e)
        {
            // Resetting when the application loses activation stops the hook from swallowing key
            // presses meant for other windows.
            ResetCustomKeystroke();
        }
        /// <summary>
        /// Special key pressed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomActions_SpecialKeyPressed(object sender, EventArgs e)
        {
            SaveKeystrokeToCustomAction();
        }
        /// <summary>
        /// UI key up event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NextButtonCustomActions_KeyUp(object sender, KeyEventArgs e)
        {
            SaveKeystrokeToCustomAction();
        }
        /// <summary>
        /// back button clicked event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NextButtonCustomActions_BackButtonClicked(object sender, RoutedEventArgs e)
        {
            ResetCustomKeystroke();
        }

        /// <summary>
        /// Uninstall the keyboard hook if it is installed and restore the keystroke text.
        /// </summary>
        private void ResetCustomKeystroke()
        {
            // Does nothing when no hook is installed, so the repeated calls from lost focus, load
            // and dispatch completion are harmless.
            if (HookManager.intLLKey != 0)
            {
                // Uninstall any existing hook.
                HookManager.UnhookWindowsHookEx(HookManager.intLLKey);
                // Zeroed before focus moves below, so the resulting LostFocus call into this
                // method finds no hook and returns at once, and the next focus installs a fresh
                // hook.
                HookManager.intLLKey = 0;

                //restore text in custom keystroke box
                var vm = DataContext as MainViewModel;
                if (vm != null)
                {
                    if (vm.NextButtonCustomKeystroke != null)
                    {
                        KeystrokeToStringConverter _converter = new KeystrokeToStringConverter();
                        KeyStroke_TextBox.Text = (string)_converter.Convert(vm.NextButtonCustomKeystroke, typeof(string), null, null);
                    }
                }

                // Moving focus off the keystroke box ends the capture state in the UI after the
                // stored keystroke text is restored.
                TopRadioButton.Focus();
            }
        }
    }
}
