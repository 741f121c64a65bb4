using static TaltaRel.Interop;
using System.Windows;
using System.Windows.Controls;
using JalriLix.ViewModel;
using FenroNo;
using System.Windows.Media.Effects;

namespace JalriLix.Controls
{
    /// <summary>
    /// One highlight mode as the menu shows it. XmlName is the mode's name in the settings, and
    /// EnumId its id for analytics.
    /// </summary>
    public class HighlightOption : GalaSoft.MvvmLight.ObservableObject, IHighlightOption
    {
        private string _highlightName;
        private double _size;
        private bool _isActive;
        private bool _showCursor;

        public HighlightOption(HighlightEnum enumId, string xmlName)
        {
            EnumId = enumId;
            XmlName = xmlName;
        }

        public HighlightEnum EnumId { get; }
        public string XmlName { get; }

        public string HighlightName { get { return _highlightName; } set { Set(ref _highlightName, value); } }
        public double Size { get { return _size; } set { Set(ref _size, value); } }
        public bool IsActive { get { return _isActive; } set { Set(ref _isActive, value); } }
        public bool ShowCursor { get { return _showCursor; } set { Set(ref _showCursor, value); } }
    }
}
