/*
 * Creates a SoundControlPresenter for itself when initialized and passes on its AllowBlobs value;
 * the presenter is not stored here.
 */
using System.Windows.Controls;

namespace SoundControls
{
    public class SoundControlWrapper : UserControl
    {
        private bool _allowBlobs = true;

        public bool AllowBlobs
        {
            get { return _allowBlobs; }
            set { _allowBlobs = value; }

        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            SoundControlPresenter mcp = new SoundControlPresenter(this);
            mcp.AllowBlobs = _allowBlobs;
        }
    }
}
