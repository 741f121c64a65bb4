using System.Windows;
using System.Windows.Media;

namespace JalriLix.Util
{
    public static class UIHelper
    {
        /// <summary>
        /// Searches the visual tree below parent, depth first, for the first element of type T
        /// with the given name. Returns null when there is none.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T && (child as FrameworkElement)?.Name == childName)
                    return (T)child;
                T found = FindChild<T>(child, childName);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
