// Stand-in for Xceed.Wpf.Toolkit (not served by a registry): the RichTextBox with a Text
// property read and written through a text formatter, over WPF's own RichTextBox.
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;

namespace Xceed.Wpf.Toolkit
{
    public interface ITextFormatter
    {
        string GetText(FlowDocument document);
        void SetText(FlowDocument document, string text);
    }

    /// <summary>
    /// Reads and writes the document as RTF.
    /// </summary>
    public class RtfFormatter : ITextFormatter
    {
        public string GetText(FlowDocument document)
        {
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            using (var stream = new MemoryStream())
            {
                range.Save(stream, DataFormats.Rtf);
                return Encoding.Default.GetString(stream.ToArray());
            }
        }

        public void SetText(FlowDocument document, string text)
        {
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            using (var stream = new MemoryStream(Encoding.Default.GetBytes(text)))
            {
                range.Load(stream, DataFormats.Rtf);
            }
        }
    }

    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
        private ITextFormatter _textFormatter = new RtfFormatter();

        public ITextFormatter TextFormatter
        {
            get { return _textFormatter; }
            set { _textFormatter = value; }
        }

        public string Text
        {
            get { return _textFormatter.GetText(Document); }
            set { _textFormatter.SetText(Document, value); }
        }
    }
}
