/*
 * Validates the scenario step: the typed name is looked up through the validator, which stores the
 * matching scenario that the input directory, thema and parameter steps later read. The select
 * button opens a scenario selector built from the application's scenario names and disables the
 * main tabs until the selector calls back. The sheet button asks Main to create and open the
 * scenario sheet.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;

namespace Obraro
{
  public class ScenaWizValscenarioName : ScenaWizValBasis, IWisbaar
  {
    #region _buttons
    private Button _btnSelect;
    private Button _btnCreateSheet;
    #endregion

    private ScenaWizSelectorScenario _scenarioSelector;

    public ScenaWizValscenarioName(ScenaWizValidator parent, StackPanel container, string propertyName, int index)
        : base(parent, container, propertyName, index)
    {
      // The selector is created once per step, with the scenario names available at construction
      // time.
      _scenarioSelector = new ScenaWizSelectorScenario(GetMainWindow(parent), parent.AppInfo.Scenarios.ScenarioNamen);
    }

    public override void Vernietig()
    {
      _btnSelect = Lib.Controls.Remove<Button>(_btnSelect);
      _btnCreateSheet = Lib.Controls.Remove<Button>(_btnCreateSheet);

      _scenarioSelector = Wisser.RuimOp<ScenaWizSelectorScenario>(_scenarioSelector);
      base.Vernietig();
    }

    protected override Grid DoTekenInvoerGrid(StackPanel parent)
    {
      Grid regel31 = CreateRegelGrid(parent, 30, new int[] { 10, 100, -1, 60, 60, 25 });

      DoTekenLabel(regel31, "2. Scenario", 1);
      DoTekenInputControl(regel31, 2);
      _btnSelect = DoTekenButton(regel31, "select", new RoutedEventHandler(Select_Click), 3, "Selecteer uit een keuzelijst het scenario.");
      _btnCreateSheet = DoTekenButton(regel31, "sheet", new RoutedEventHandler(CreateSheet_Click), 4, "Genereer en open de scenario sheet.");

      return regel31;
    }

    protected override string ToolTipStap
    {
      get
      {
        return "Kies het scenario dat uitgevoerd moet worden." + Environment.NewLine +
               Environment.NewLine +
               "Het scenario definieert hoe de output directorie gevuld" + Environment.NewLine +
               "wordt op basis van de input directorie." + Environment.NewLine +
               Environment.NewLine +
               "Scenario's zijn vastgelegd in de programma code." + Environment.NewLine +
               Environment.NewLine +
               "Het scenario bepaalt: " + Environment.NewLine +
               " - of een input directorie nodig is (3)." + Environment.NewLine +
               " - welke bestanden uit een thema-file gelezen kunnen worden (4)." + Environment.NewLine +
               " - welke parameterwaarden nodig zijn (5).";
      }
    }

    public override void EnableControls(bool hasProject)
    {
      base.EnableControls(hasProject);

      Lib.Controls.SetEnabled(_btnSelect, hasProject);
      Lib.Controls.SetEnabled(_btnCreateSheet, ValidatieFlag);
    }

    protected override void DoValideer()
    {
      string scenario = Value;
      // Called before the empty check, so an empty or unknown name also clears the validator's
      // scenario; ok is false when no scenario was found.
      bool ok = Validator.SetValidatedScenario(scenario) != null;

      if (string.IsNullOrEmpty(scenario))
      {
        WriteFeedback("Scenario is verplicht.", true);
      }
      else if (!ok)
      {
        WriteFeedback("Scenario niet gevonden.", true);
      }
      else
      {
        WriteFeedback("Scenario bestaat.", false);
      }
    }

    private void Select_Click(object sender, RoutedEventArgs e)
    {
      ScenaWizValidator.EnableTabs(Validator, false);

      // HandleScenarioSelectie is passed as the callback that ends the selection; the tabs stay
      // disabled until it runs.
      _scenarioSelector.StartSelectie(HandleScenarioSelectie);
    }

    private void HandleScenarioSelectie()
    {
      // Tabs are re-enabled first, whether the user confirmed or cancelled; the chosen key
      // replaces the text only on confirmation, and the selector is closed last.
      ScenaWizValidator.EnableTabs(Validator, true);

      if (!_scenarioSelector.IsCancelled)
      {
        _inputCtrl.Text = _scenarioSelector.SelectedKey;
      }

      _scenarioSelector.SluitSelectie();
    }

    private void CreateSheet_Click(object sender, RoutedEventArgs e)
    {
      ScenarioBase scenario = Validator.ValidatedScenario;

      if (scenario != null)
      {
        Validator.Main.CreateAndOpenScenarioSheet();
      }
    }
  }
}
