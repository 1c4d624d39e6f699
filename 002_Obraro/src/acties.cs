/*
 * Provides the last two wizard steps as rows of a validator form: step 7 starts the scenario, and
 * step 8 switches to the tools for testing the result. Each row draws a label and one button, and
 * enables the button from the base class's ValidatieFlag. Each row writes feedback from its own
 * DoValideer checks, where the test step also requires the generated executable on disk. Vernietig
 * detaches the button's click handler and then lets the base clean up.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Obraro
{
    public class ScenaWizValStart : ScenaWizValBasis, IWisbaar
    {
        private Button _btnStart = null;

        public ScenaWizValStart(ScenaWizValidator parent, StackPanel container, string propertyName, int index)
            : base(parent, container, propertyName, index)
        {
            string tooltip = "Start het uit te voeren scenario.";
        }

        public override void Vernietig()
        {
            // The click handler is passed along with the button when it is removed, and the field
            // keeps whatever DoVerwijderKnop returns.
            _btnStart = DoVerwijderKnop(_btnStart, Start_Click);
            base.Vernietig();
        }

        protected override Grid DoTekenInvoerGrid(StackPanel parent)
        {
            Grid result = CreateRegelGrid(parent, 30.0, new int[] { 10, 100, -1, 60, 60, 25 });

            DoTekenLabel(result, "7. Creeer vulling", 1);
            // The button is placed in the grid's column 2, and the label before it in column 1.
            _btnStart = DoTekenButton(result, "Start", Start_Click, 2, "Start creeeren van de spelvulling.");

            _btnStart.Margin = new Thickness(0.0);
            _btnStart.Width = 120.0;
            _btnStart.Height = 30.0;
            return result;
        }

        protected override string ToolTipStap
        {
            get { return "Start het scenario."; }
        }

        public override void EnableControls(bool hasProject)
        {
            base.EnableControls(hasProject);
            // The base runs first. Then the button follows ValidatieFlag, so it stays disabled
            // whenever this step did not validate, whatever hasProject is.
            _btnStart.IsEnabled = ValidatieFlag;
        }
        protected override void DoValideer()
        {
            var waarde = this.Value;
            // The step passes only when every field checked by AlleVeldenCorrect is correct.
            // Otherwise it reports an error.
            if (!Validator.AlleVeldenCorrect())
            {
                WriteFeedback("Niet alle invoer is correct.", true);
            }
            else 
            {
                WriteFeedback("Scenario kan gestart.", false);
            }
        }

        private void Start_Click(Object sender, RoutedEventArgs e)
        {
            // StartScenario receives this row's validator.
            ScenaWizValidator.StartScenario(Validator);
        }
    }


    /*****************************************************************************************************/
    /******************************************************* TEST ****************************************/
    /*****************************************************************************************************/

    public class ScenaWizValTest : ScenaWizValBasis, IWisbaar
    {
        private Button _btnStart = null;

        public ScenaWizValTest(ScenaWizValidator parent, StackPanel container, string propertyName, int index)
            : base(parent, container, propertyName, index)
        {
            string tooltip = "Test het uit scenario resultaat.";
        }

        public override void Vernietig()
        {
            // Same cleanup order as the start step: the button and handler go first, then the
            // base's own cleanup.
            _btnStart = DoVerwijderKnop(_btnStart, Start_Click);
            base.Vernietig();
        }

        protected override Grid DoTekenInvoerGrid(StackPanel parent)
        {
            Grid result = CreateRegelGrid(parent, 30.0, new int[] { 10, 100, -1, 60, 60, 25 });

            DoTekenLabel(result, "8. Test result", 1);
            _btnStart = DoTekenButton(result, "Test", Start_Click, 2, "Start testen van de spelvulling.");

            _btnStart.Margin = new Thickness(0.0);
            _btnStart.Width = 120.0;
            _btnStart.Height = 30.0;
            return result;
        }

        protected override string ToolTipStap
        {
            get { return "Test het scenario resultaat."; }
        }

        public override void EnableControls(bool hasProject)
        {
            base.EnableControls(hasProject);
            // The test button is likewise enabled only through ValidatieFlag.
            _btnStart.IsEnabled = ValidatieFlag;
        }
        protected override void DoValideer()
        {
            var waarde = this.Value;
            if (!Validator.AlleVeldenCorrect())
            {
                WriteFeedback("Niet alle invoer is correct.", true);
            }
            else if (!VullingIsGenerated())
            {
                WriteFeedback("Vulling kan niet getest.", true);
            }
            else
            {
                WriteFeedback("Scenario kan gestart.", false);
            }
        }

        private void Start_Click(Object sender, RoutedEventArgs e)
        {
            // The test button opens the tools through NaarTools instead of starting the scenario
            // again.
            ScenaWizValidator.NaarTools(Validator);
        }
        private bool VullingIsGenerated()
        {
            string folder = Validator.ValidatedOutputDirectory;
            // ChangeExtension replaces only the last extension. Example: WerkNaam "Spel" becomes
            // "Spel.exe", and "Spel.v2" also becomes "Spel.exe".
            string exe = System.IO.Path.ChangeExtension(Validator.AppInfo.WerkNaam, ".exe");
            string file = System.IO.Path.Combine(folder, exe);
            // True only when that file exists in the validated output directory at the moment of
            // checking.
            return System.IO.File.Exists(file);
        }
    }
}
