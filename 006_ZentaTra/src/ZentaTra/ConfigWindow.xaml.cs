namespace ZentaTra
{
    using System.Windows;
    using System.Windows.Documents;

    /// <summary>
    /// Interaction logic for ConfigWindow.xaml
    /// </summary>
    public partial class ConfigWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the ConfigWindow class.
        /// </summary>
        public ConfigWindow()
        {
            this.InitializeComponent();
            this.Loaded += this.ConfigWindow_Loaded;
        }

        /// <summary>
        /// Loads the settings document
        /// </summary>
        /// <param name="sender">Originator of event</param>
        /// <param name="e">Event data</param>
        private void ConfigWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Read from a fixed network share each time the window loads; if the file cannot be
            // opened, the settings box is left empty.
            string path = "//fileserver.example/ObraroData/### ZentaTra ###/ConfigSettings.rtf";
            try
            {
            using (System.IO.FileStream config = System.IO.File.OpenRead(path))
            {
                // The range spans the whole document, so Load replaces everything already in the
                // box.
                TextRange textRange = new TextRange(this.rtbConfig.Document.ContentStart, this.rtbConfig.Document.ContentEnd);

                string dataformat = DataFormats.Text;
                string ext = System.IO.Path.GetExtension(path);
                // The stream is always parsed as RTF, whatever the file name.
                textRange.Load(config, DataFormats.Rtf);
            }  
            }
            catch (System.IO.IOException)
            {
            }
            catch (System.UnauthorizedAccessException)
            {
            }
        }
    }
}
