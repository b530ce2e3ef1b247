/*
 * Binding converter that reduces a card side to plain text. A string that begins with '<' after
 * leading whitespace is parsed as XAML and its text content extracted, while any other string
 * passes through unchanged. Conversion back returns the value untouched.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;

namespace BlitzFramework.Converter
{
    /// <summary>
    /// Turns a card side, XAML (a FlowDocument or Section) or plain text, into its plain text.
    /// </summary>
    public class XamlTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value becomes null here and is answered with an empty string.
            string text = value as string;
            if (string.IsNullOrEmpty(text) || !text.TrimStart().StartsWith("<"))
                return text ?? string.Empty;

            try
            {
                object element = XamlReader.Parse(text);
                TextRange range;
                if (element is FlowDocument)
                    range = new TextRange(((FlowDocument)element).ContentStart, ((FlowDocument)element).ContentEnd);
                else if (element is TextElement)
                    range = new TextRange(((TextElement)element).ContentStart, ((TextElement)element).ContentEnd);
                else
                    return element.ToString();
                // Trailing line breaks are cut so a closing paragraph break doesn't end the text,
                // e.g. a range reading "Hallo\r\n" gives "Hallo".
                return range.Text.TrimEnd('\r', '\n');
            }
            catch (XamlParseException)
            {
                // Text that starts with '<' but isn't valid XAML is shown as typed; exceptions of
                // other types are not caught here.
                return text;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
