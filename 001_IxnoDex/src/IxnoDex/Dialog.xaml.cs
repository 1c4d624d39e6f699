/*
 * Shows a reusable WPF dialog in Yes/No, OK or OK/Cancel mode. Each Show method makes the control
 * and an optional caller-supplied border visible, shows only that mode's buttons and attaches the
 * caller's click handlers. HideDialog hides both again and passes each button's Click event to
 * Utils.RemoveRoutedEventHandlers, so Show and Hide calls are meant to alternate.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxnoDex
{
    public partial class Dialog : UserControl
    {
        public Dialog()
        {
            InitializeComponent();
        }

        public void ShowYesNoDialog(RoutedEventHandler btnYesClick, RoutedEventHandler btnNoClick, Border brdDialog = null)
        {
            Visibility = Visibility.Visible;
            if(null != brdDialog)
                brdDialog.Visibility = Visibility.Visible;

            btnDialogYes.Visibility = Visibility.Visible;
            btnDialogNo.Visibility = Visibility.Visible;
            btnDialogOK.Visibility = Visibility.Hidden;
            btnDialogCancel.Visibility = Visibility.Hidden;
            // Handlers are added with +=, so calling a Show method twice before HideDialog leaves
            // both handlers attached and one click runs each of them.
            btnDialogYes.Click += btnYesClick;
            btnDialogNo.Click += btnNoClick;
        }

		public void ShowOKDialog(RoutedEventHandler btnOKClick, Border brdDialog = null)
		{
            Visibility = Visibility.Visible;
            if (null != brdDialog)
                brdDialog.Visibility = Visibility.Visible;

            btnDialogYes.Visibility = Visibility.Hidden;
            btnDialogNo.Visibility = Visibility.Hidden;
            btnDialogOK.Visibility = Visibility.Visible;
			btnDialogCancel.Visibility = Visibility.Hidden;
            btnDialogOK.Click += btnOKClick;
		}

		public void ShowOKCancelDialog(RoutedEventHandler btnOKClick, RoutedEventHandler btnCancelClick, Border brdDialog = null)
		{
            Visibility = Visibility.Visible;
            if (null != brdDialog)
                brdDialog.Visibility = Visibility.Visible;

			btnDialogYes.Visibility = Visibility.Hidden;
			btnDialogNo.Visibility = Visibility.Hidden;
			btnDialogOK.Visibility = Visibility.Visible;
			btnDialogCancel.Visibility = Visibility.Visible;
			btnDialogOK.Click += btnOKClick;
            btnDialogCancel.Click += btnCancelClick;
		}

		public void HideDialog(Border brdDialog = null)
		{
			// Hidden rather than Collapsed keeps the control's layout space while it is invisible.
			Visibility = Visibility.Hidden;
			if (null != brdDialog)
				brdDialog.Visibility = Visibility.Hidden;

			// All four buttons are passed whatever mode was shown, since nothing records which
			// ones received handlers.
			Utils.RemoveRoutedEventHandlers(btnDialogYes, Button.ClickEvent);
			Utils.RemoveRoutedEventHandlers(btnDialogNo, Button.ClickEvent);
			Utils.RemoveRoutedEventHandlers(btnDialogOK, Button.ClickEvent);
			Utils.RemoveRoutedEventHandlers(btnDialogCancel, Button.ClickEvent);
		}

        public Thickness DialogMargin
        {
			// Write-only; the value goes to the inner border brdSettingsDialog, not to this
			// control's own Margin.
			set => brdSettingsDialog.Margin = value;
        }
	}
}
