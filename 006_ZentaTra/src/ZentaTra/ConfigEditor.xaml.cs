using System.Windows;
using System.Windows.Controls;

using ZentaTra;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Surface.Presentation.Input;

namespace ZentaTra
{
    public partial class ConfigEditor : System.Windows.Controls.UserControl
    {
    }
}
