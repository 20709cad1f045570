using System.Globalization;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace WbLinkInterfaceNet8.Helpers
{
    /// <summary>
    /// The interface texts, kept in Resources/Texts.resx (keyed by message key or by control name).
    /// </summary>
    internal static class ResourceHelpers
    {
        private static readonly ResourceManager Texts = new ResourceManager("WbLinkInterfaceNet8.Resources.Texts", typeof(ResourceHelpers).Assembly);

        /// <summary>The text of key in the culture; the key itself when there is no text for it.</summary>
        public static string GetLanguageText(string key, CultureInfo culture)
        {
            return Texts.GetString(key, culture) ?? key;
        }

        /// <summary>Gives every named control under root that has a text its text in the culture.</summary>
        public static void SetLanguageText(DependencyObject root, CultureInfo culture)
        {
            if (root is FrameworkElement element && !string.IsNullOrEmpty(element.Name))
            {
                string text = Texts.GetString(element.Name, culture);
                if (text != null)
                {
                    switch (element)
                    {
                        case TextBlock textBlock:
                            textBlock.Text = text;
                            break;
                        case HeaderedContentControl headered:
                            headered.Header = text;
                            break;
                        case ContentControl content:
                            content.Content = text;
                            break;
                    }
                }
            }

            foreach (object child in LogicalTreeHelper.GetChildren(root))
            {
                if (child is DependencyObject dependencyObject)
                    SetLanguageText(dependencyObject, culture);
            }
        }
    }
}
