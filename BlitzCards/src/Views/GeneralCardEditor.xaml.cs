using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using BlitzCards.Data;
using BlitzCards.ViewModels;

namespace BlitzCards.Views
{
    /// <summary>
    /// Interaction logic for GeneralCardEditor.xaml: a card editor with rich text on both sides.
    /// </summary>
    public partial class GeneralCardEditor : CardEditor
    {
        public GeneralCardEditor()
        {
            InitializeComponent();
            /// Set animations
            Flip = (Storyboard)Resources["sbFlip"];
            FlipReverse = (Storyboard)Resources["sbFlipReverse"];
            Image = (Storyboard)Resources["sbdRotation_Forward"];
            ImageReverse = (Storyboard)Resources["sbdRotation_Backward"];
            /// Set handler for association between flip and flip reverse
            Flip.Completed += new global::System.EventHandler(sbFlip_Completed);
            FlipReverse.Completed += new global::System.EventHandler(sbReverse_Completed);
        }

        private Card Card
        {
            get { return ((CardEditorViewModel)DataContext).Card; }
        }

        /// <summary>
        /// Shows the card's sides and from then on writes every change back to the card.
        /// </summary>
        private void GeneralCardEditor_Loaded(object sender, RoutedEventArgs e)
        {
            frontRichTextBox.Document = ToDocument(Card.Front);
            backRichTextBox.Document = ToDocument(Card.Back);
            frontRichTextBox.TextChanged += (s, args) => Card.Front = ToXaml(frontRichTextBox.Document);
            backRichTextBox.TextChanged += (s, args) => Card.Back = ToXaml(backRichTextBox.Document);
        }

        /// <summary>
        /// A card side (XAML of a Section or FlowDocument, or plain text) as a document.
        /// </summary>
        public static FlowDocument ToDocument(string side)
        {
            FlowDocument document = new FlowDocument();
            if (string.IsNullOrEmpty(side))
                return document;
            if (!side.TrimStart().StartsWith("<"))
            {
                document.Blocks.Add(new Paragraph(new Run(side)));
                return document;
            }
            object element = XamlReader.Parse(side);
            if (element is FlowDocument)
                return (FlowDocument)element;
            // TextRange.Save writes the colour, font and size of the whole side onto its Section;
            // cleared, the text takes them from the box that shows it (the card look of the preferences).
            Block block = (Block)element;
            block.ClearValue(TextElement.ForegroundProperty);
            block.ClearValue(TextElement.FontFamilyProperty);
            block.ClearValue(TextElement.FontSizeProperty);
            document.Blocks.Add(block);
            return document;
        }

        /// <summary>
        /// The document as the XAML of a card side.
        /// </summary>
        public static string ToXaml(FlowDocument document)
        {
            MemoryStream stream = new MemoryStream();
            new TextRange(document.ContentStart, document.ContentEnd).Save(stream, DataFormats.Xaml);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// The rich text box of the side that is shown, which the formatting tools act on.
        /// </summary>
        private RichTextBox ShownRichTextBox
        {
            get { return Reversed ? backRichTextBox : frontRichTextBox; }
        }

        private void strikethroughButton_Click(object sender, RoutedEventArgs e)
        {
            TextSelection selection = ShownRichTextBox.Selection;
            TextDecorationCollection decorations = selection.GetPropertyValue(Inline.TextDecorationsProperty) as TextDecorationCollection ?? new TextDecorationCollection();
            TextDecorationCollection result;
            if (!decorations.TryRemove(TextDecorations.Strikethrough, out result))
            {
                result.Add(TextDecorations.Strikethrough);
            }
            selection.ApplyPropertyValue(Inline.TextDecorationsProperty, result);
        }

        private void fontFaceComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShownRichTextBox.Selection.ApplyPropertyValue(TextElement.FontFamilyProperty, ((ComboBox)sender).SelectedItem);
        }

        private void fontSizeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShownRichTextBox.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, ((ComboBox)sender).SelectedItem);
        }

        private void imageButton_Click(object sender, RoutedEventArgs e)
        {
            imageContextMenu.PlacementTarget = (UIElement)sender;
            imageContextMenu.IsOpen = true;
        }

        private void audioButton_Click(object sender, RoutedEventArgs e)
        {
            audioContextMenu.PlacementTarget = (UIElement)sender;
            audioContextMenu.IsOpen = true;
        }
    }
}
