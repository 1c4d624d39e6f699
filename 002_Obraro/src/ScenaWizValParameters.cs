/*
 * Validates the pipe-delimited parameter string of the parameters step against the selected
 * scenario's parameter definitions. DoValideer compares three counts obtained from the scenario
 * (defined, required and entered), writes feedback, and puts the scenario's description of the
 * entered values into a monospaced tooltip on the input field. The defaults button fills the field
 * with the scenario's default value string and is enabled only while a scenario has been
 * validated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;

namespace Obraro
{
  public class ScenaWizValParameters : ScenaWizValBasis, IWisbaar
  {
    #region _buttons
    private Button _btnDefaults;
    #endregion

    /// <summary>
    /// Text box used as the input field's tooltip content; it is assigned only in
    /// DoTekenInvoerGrid.
    /// </summary>
    private TextBox _toolTipInvoer;

    public ScenaWizValParameters(ScenaWizValidator parent, StackPanel container, string propertyName, int index)
        : base(parent, container, propertyName, index)
    {
    }

    public override void Vernietig()
    {
      base.Vernietig();
      Lib.Controls.Remove<TextBox>(_toolTipInvoer);
      Lib.Controls.Remove<Button>(_btnDefaults);
    }

    protected override Grid DoTekenInvoerGrid(StackPanel parent)
    {
      Grid regel35 = CreateRegelGrid(parent, 60, new int[] { 10, 100, -1, 60, 25 });

      DoTekenLabel(regel35, "5. Parameters:", 1);
      TextBox invoer = DoTekenInputControl(regel35, 2);
      // Wrapping lets a long parameter string spread over several lines of the field.
      invoer.TextWrapping = TextWrapping.Wrap;

      _btnDefaults = DoTekenButton(regel35, "defaults", new RoutedEventHandler(Defaults_Click), 3, "Selecteer de default parameters.");

      _toolTipInvoer = new TextBox() { Text = "", Background = Brushes.Bisque, FontFamily = new FontFamily("Courier New") };
      invoer.ToolTip = _toolTipInvoer;

      return regel35;
    }

    protected override string ToolTipStap
    {
      get
      {
        return "Invoer van de (pipe-delimited) parameterwaarden." + Environment.NewLine +
               Environment.NewLine +
               "In de scenario sheet staat de beschrijving van de parameterwaarden.";
      }
    }

    public override void EnableControls(bool hasProject)
    {
      Lib.Controls.SetEnabled(_btnDefaults, Validator.ValidatedScenario != null);
    }

    protected override void DoValideer()
    {
      string pars = Value;
      ScenarioBase cScenario = Validator.ValidatedScenario;

      if (cScenario == null)
      {
        WriteFeedback("Kan parameters niet evalueren omdat het scenario onbekend is.", true);
        SetParametersToolTip("Parameters onbekend.");
      }
      else
      {
        // aantal is the number of defined parameters, verplicht how many of them are required, and
        // ingevoerd how many values the text contains, all counted by the scenario itself.
        int aantal = cScenario.Parameters.Count();
        int verplicht = cScenario.AantalVerplichteParameters();
        int ingevoerd = cScenario.TelParameterWaarden(pars);

        // With no defined parameters any input is accepted, with a note when values were entered;
        // the tooltip then describes an empty value string.
        if (aantal == 0 && ingevoerd > 0)
        {
          WriteFeedback("Geen parameterwaarden verwacht. Invoer wordt genegeerd.", false);
          SetParametersToolTip(cScenario.GetParameterDesc(string.Empty));
        }
        else if (aantal == 0)
        {
          WriteFeedback("Geen parameterwaarden verwacht.", false);
          SetParametersToolTip(cScenario.GetParameterDesc(string.Empty));
        }
        else if (aantal == 1 && ingevoerd == 1 && verplicht == 1)
        {
          WriteFeedback("Verplichte parameterwaarde ingevoerd.", false);
          SetParametersToolTip(cScenario.GetParameterDesc(pars));
        }
        else if (aantal == 1 && ingevoerd == 1 && verplicht == 0)
        {
          WriteFeedback("Optionele parameterwaarde ingevoerd. ", false);
          SetParametersToolTip(cScenario.GetParameterDesc(pars));
        }
        else if (aantal == 1 && ingevoerd == 0 && verplicht == 0)
        {
          WriteFeedback("Standaard (default) parameterwaarde wordt gebruikt. ", false);
          SetParametersToolTip(cScenario.GetParameterDesc(pars));
        }
        else if (aantal == 1 && ingevoerd == 0 && verplicht == 1)
        {
          WriteFeedback("Parameter ontbreekt. ", true);
          SetParametersToolTip(cScenario.GetParameterDesc(pars));
        }
        else if (ingevoerd < verplicht && aantal == verplicht)
        {
          WriteFeedback("Te weinig parameterwaarden. Er worden precies " + verplicht.ToString() + " parameterwaarde(n) verwacht.", true);
          SetParametersToolTip(cScenario.GetParameterDesc(pars));
        }
        else if (ingevoerd < verplicht)
        {
          WriteFeedback("Te weinig parameterwaarden. Er worden minstens " + verplicht.ToString() + " van de " + aantal.ToString() + " parameterwaarden verwacht. ", true);
          SetParametersToolTip(cScenario.GetParameterDesc(pars));
        }
        else if (ingevoerd > aantal)
        {
          WriteFeedback("Meer parameters dan verwacht (" + aantal.ToString() + "). Alleen de eerste " + aantal.ToString() + " worden gebruikt.", false);
          SetParametersToolTip(cScenario.GetParameterDesc(pars));
        }
        else if (ingevoerd == aantal)
        {
          WriteFeedback("Verwachte aantal (" + aantal.ToString() + ") parameters ingevoerd. ", false);
          SetParametersToolTip(cScenario.GetParameterDesc(pars));
        }
        else
        {
          WriteFeedback("Optionele parameterwaarden niet ingevoerd. ", false);
          SetParametersToolTip(cScenario.GetParameterDesc(pars));
        }
      }
    }

    private void SetParametersToolTip(string value)
    {
      // Guards calls made before the grid, and with it the tooltip box, has been drawn.
      if (_toolTipInvoer != null)
      {
        _toolTipInvoer.Text = value;
      }
    }

    private void Defaults_Click(object sender, RoutedEventArgs e)
    {
      ScenarioBase scenario = Validator.ValidatedScenario;
      if (scenario != null)
      {
        _inputCtrl.Text = scenario.DefaultParameterWaardenString();
      }
    }
  }
}
