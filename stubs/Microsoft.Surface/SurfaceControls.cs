// Stands in for the Microsoft Surface SDK 2.0 (a touch-table device SDK that no registry serves); it does no device work.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Surface.Presentation.Controls
{
    public class SurfaceButton : Button
    {
    }

    public class SurfaceCheckBox : CheckBox
    {
    }

    public class SurfaceRadioButton : RadioButton
    {
    }

    public class SurfaceSlider : Slider
    {
    }

    public class SurfaceTextBox : TextBox
    {
    }

    public class SurfaceScrollViewer : ScrollViewer
    {
    }

    public class SurfaceListBox : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SurfaceListBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is SurfaceListBoxItem;
        }
    }

    public class SurfaceListBoxItem : ListBoxItem
    {
    }
}
