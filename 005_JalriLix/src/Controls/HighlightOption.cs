using TaltaRel.Interop;
using System.Windows;
using System.Windows.Controls;
using JalriLix.ViewModel;
using FenroNo;
using System.Windows.Media.Effects;

namespace JalriLix.Controls
{
}
