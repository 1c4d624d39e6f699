using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Surface.Presentation.Controls;

namespace ZentaTra
{
    /// <summary>
    /// The mail form of a tile: a mail button on the tile opens a box with the caption from the
    /// mail config, an address field and the on-screen keyboard. OK records the address and the
    /// tile's mail content in MailData (maildata.xml), from which the mails are sent.
    /// </summary>
    public class MailForm
    {
        public Grid mailBox;
        public Border InputBorder;
        public SurfaceTextBox textbox;
        public SurfaceButton button;
        public Keyboard Keyboard;

        private readonly string _mailContent;

        public MailForm(TileItem item, string mailConfigPath, string mailContent, bool isDoc, string textFront, string textBack)
        {
            _mailContent = mailContent;
            var mailConfig = new MailConfig(mailConfigPath);
            // ConvertFromString throws when textFront or textBack is not a colour string.
            var front = new SolidColorBrush((Color)ColorConverter.ConvertFromString(textFront));
            var back = new SolidColorBrush((Color)ColorConverter.ConvertFromString(textBack));

            // At Opacity 0 the button is invisible but still takes clicks, since WPF hit-tests
            // transparent elements.
            button = new SurfaceButton { Content = "@", Foreground = front, Background = back, Opacity = 0,
                HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Bottom };
            if (isDoc) button.Margin = ItemToolbox.calcMargin(-32);
            button.Click += (s, e) =>
            {
                // Opening hides the mail button until OkClick shows it again.
                button.Visibility = Visibility.Collapsed;
                InputBorder.Visibility = Visibility.Visible;
                Keyboard.Visibility = Visibility.Visible;
            };

            textbox = new SurfaceTextBox { FontSize = 16 * ItemToolbox.scaleFactor };
            Keyboard = new Keyboard(textbox, OkClick) { Visibility = Visibility.Collapsed };
            var panel = new StackPanel { Width = mailConfig.FormWidth * ItemToolbox.scaleFactor };
            panel.Children.Add(new TextBlock { Text = mailConfig.Caption, Foreground = front, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(textbox);
            panel.Children.Add(Keyboard);
            InputBorder = new Border { Background = back, Child = panel, Visibility = Visibility.Collapsed,
                HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

            mailBox = new Grid();
            mailBox.Children.Add(button);
            mailBox.Children.Add(InputBorder);
            // ZIndex 60 puts the mail box above tile children with a lower ZIndex.
            Panel.SetZIndex(mailBox, 60);
            item.ItemGrid.Children.Add(mailBox);
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            // The only check is for an '@'; text without one is silently dropped, and the form
            // closes either way.
            if (textbox.Text.Contains("@"))
            {
                var mailData = new MailData();
                mailData.AddAddress(textbox.Text);
                mailData.AddMail(textbox.Text, _mailContent);
            }
            // Cleared so the next opening starts with an empty field.
            textbox.Text = "";
            InputBorder.Visibility = Visibility.Collapsed;
            Keyboard.Visibility = Visibility.Collapsed;
            button.Visibility = Visibility.Visible;
        }
    }
}
