/*
 * Holds the ordered list of wizard step validators and the shared results they publish: project
 * name, scenario, input and output directory, and the thema data pack. StartValidatie runs each
 * step's Valideer in the order the steps were added, and steps read results published by earlier
 * steps in the same pass. A step must therefore be added after those it depends on, such as the
 * scenario step before the input directory, thema and parameter steps. Project values move between
 * step controls and a DefScenaProject by property name, and the static helpers forward requests to
 * Main when it is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.IO;

namespace Obraro
{
  public class ScenaWizValidator : IWisbaar
  {
    private List<ScenaWizValBasis> _validaties = new List<ScenaWizValBasis>();
    public bool IsEnabled { get; set; }
    public ScenaWizMain Main { get; private set; }
    public MetaAppInfo AppInfo { get; private set; }
    public string ValidatedProject { get; private set; }
    public ScenarioBase ValidatedScenario { get; private set; }
    public string ValidatedInputDirectory { get; private set; }
    public string ValidatedOutputDirectory { get; private set; }
    /// <summary>
    /// Publicly settable, unlike the other results; SetValidatedInputDirectory also replaces it on
    /// every call.
    /// </summary>
    public DataPack ValidatedThemaFile { get; set; }

    /// <summary>
    /// Returns a new list on each read: empty without a scenario or thema file, otherwise the
    /// themas ThemaFileManager finds for the scenario's name.
    /// </summary>
    public List<string> ValidatedThemas
    {
      get
      {
        List<string> res;

        if (ValidatedScenario == null)
        {
          res = new List<string>();
        }
        else if (ValidatedThemaFile == null)
        {
          res = new List<string>();
        }
        else
        {
          res = ThemaFileManager.GetThemaList(ValidatedThemaFile, ValidatedScenario.ScenarioName);
        }

        return res;
      }
    }

    public ScenaWizValidator(ScenaWizMain main, MetaAppInfo appInfo)
    {
      Main = main;
      AppInfo = appInfo;
    }

    public void Vernietig()
    {
      Main = null;
      AppInfo = null;
    }

    public bool IsProjectSelected
    {
      get
      {
        return Main.CurProject != null;
      }
    }

    public string CurProjectCode
    {
      get
      {
        // Empty string, not null, when no project is selected; the output directory step relies on
        // this to detect a missing project.
        string res = string.Empty;

        if (Main.CurProject != null)
        {
          res = Main.CurProject.ProjectCode;
        }

        return res;
      }
    }

    public string CurSheetPath
    {
      get
      {
        string res = string.Empty;
        ScenarioBase validatedScenario = ValidatedScenario;

        if (validatedScenario != null)
        {
          // Example: scenario name Demo gives sheet_Demo.html in StartupPars.ExeDir; without a
          // scenario the result is empty.
          string bestand = System.IO.Path.ChangeExtension("sheet_" + validatedScenario.ScenarioName, ".html");
          res = System.IO.Path.Combine(StartupPars.ExeDir, bestand);
        }
        return res;
      }
    }

    public void StartValidatie()
    {
      // Does nothing while IsEnabled is false; without a project every field is cleared instead of
      // validated.
      if (IsEnabled)
      {
        bool hasProject = Main.CurProject != null;
        if (!hasProject)
        {
          WisInvoer();
        }
        else
        {
          bool foutFlag = false;

          foreach (var validatieBasis in _validaties)
          {
            // Valideer is called before the flag is combined, so every step runs even after an
            // earlier one failed.
            bool ok = validatieBasis.Valideer(hasProject);
            foutFlag = foutFlag || !ok;
          }
        }
      }
    }

    public bool AlleVeldenCorrect()
    {
      bool res = true;

      foreach (var validatieBasis in _validaties)
      {
        // Steps without a property name, the start and test steps, do not count; with no counted
        // steps the result is true.
        if (!string.IsNullOrEmpty(validatieBasis.PropertyName))
        {
          res = res && validatieBasis.ValidatieFlag;
        }
      }
      return res;
    }

    public void WisInvoer()
    {
      bool hasProject = IsProjectSelected;

      foreach (var validatieBasis in _validaties)
      {
        validatieBasis.ClearInput();
        validatieBasis.EnableControls(hasProject);
      }
    }

    public void XmlToControls(DefScenaProject proj)
    {
      if (proj != null)
      {
        foreach (var validatieBasis in _validaties)
        {
          string propName = validatieBasis.PropertyName;
          if (!string.IsNullOrEmpty(propName))
          {
            // A property missing from the project yields an empty string, which then becomes the
            // field's value.
            string value = proj.GetPropValue(propName, string.Empty);
            validatieBasis.Value = value;
          }
        }
      }
      else
      {
        WisInvoer();
      }
    }

    public void ControlsToXml(DefScenaProject proj)
    {
      if (proj != null)
      {
        foreach (var validatieBasis in _validaties)
        {
          string propName = validatieBasis.PropertyName;
          if (!string.IsNullOrEmpty(propName))
          {
            string value = validatieBasis.Value;
            proj.SetPropValue(propName, value);
          }
        }
      }
    }

    public ScenaWizValBasis AddValidatie<T>(StackPanel stap, string propertyName) where T : ScenaWizValBasis
    {
      ScenaWizValBasis res = null;

      // A vertical stack is added to the step panel on every call, before the type is matched.
      StackPanel stack = CreateStapStack(stap);

      // Each new step receives the current count as its index, so indexes run 0, 1, 2 in order of
      // addition; an unmatched type yields null and is not stored.
      if (typeof(T) == typeof(ScenaWizValProjectName))
      {
        res = new ScenaWizValProjectName(this, stack, propertyName, _validaties.Count);
      }
      else if (typeof(T) == typeof(ScenaWizValscenarioName))
      {
        res = new ScenaWizValscenarioName(this, stack, propertyName, _validaties.Count);
      }
      else if (typeof(T) == typeof(ScenaWizValInputDir))
      {
        res = new ScenaWizValInputDir(this, stack, propertyName, _validaties.Count);
      }
      else if (typeof(T) == typeof(ScenaWizValThemaName))
      {
        res = new ScenaWizValThemaName(this, stack, propertyName, _validaties.Count);
      }
      else if (typeof(T) == typeof(ScenaWizValParameters))
      {
        res = new ScenaWizValParameters(this, stack, propertyName, _validaties.Count);
      }
      else if (typeof(T) == typeof(ScenaWizValOutputDir))
      {
        res = new ScenaWizValOutputDir(this, stack, propertyName, _validaties.Count);
      }
      else if (typeof(T) == typeof(ScenaWizValStart))
      {
        // Start and test steps always get an empty property name, which keeps them out of
        // XmlToControls, ControlsToXml and AlleVeldenCorrect.
        res = new ScenaWizValStart(this, stack, string.Empty, _validaties.Count);
      }
      else if (typeof(T) == typeof(ScenaWizValTest))
      {
        res = new ScenaWizValTest(this, stack, string.Empty, _validaties.Count);
      }

      if (res != null)
      {
        _validaties.Add(res);
      }

      return res;
    }

    public void SetValidatedProject(string name)
    {
      string oldName = ValidatedProject;
      ValidatedProject = name;

      // Tools are refreshed only when the name actually changes, as compared by Lib.IsGelijk.
      if (!Lib.IsGelijk(oldName, name))
      {
        VulTools(this);
      }
    }

    public ScenarioBase SetValidatedScenario(string scenarioName)
    {
      if (string.IsNullOrEmpty(scenarioName))
      {
        ValidatedScenario = null;
      }
      else
      {
        // Stores the lookup's result directly, so a name the lookup does not match leaves whatever
        // it returns, which the scenario step treats as not found when null.
        ValidatedScenario = AppInfo.Scenarios.GetScenario(scenarioName);
      }

      return ValidatedScenario;
    }

    public void SetValidatedInputDirectory(string inputDirectory)
    {
      if (string.IsNullOrEmpty(inputDirectory))
      {
        ValidatedInputDirectory = string.Empty;
        ValidatedThemaFile = Wisser.RuimOp<DataPack>(ValidatedThemaFile);
      }
      else
      {
        ValidatedInputDirectory = inputDirectory;
        // The previous data pack is released before a new one is built from the directory; a null
        // result is reported by the thema step as thema files that could not be found or read.
        ValidatedThemaFile = Wisser.RuimOp<DataPack>(ValidatedThemaFile);
        ValidatedThemaFile = ThemaFileManager.CreateThemaDataPack(ValidatedInputDirectory);
      }
    }

    public void SetValidatedOutputDir(string outputDirectory)
    {
      string old = ValidatedOutputDirectory;
      ValidatedOutputDirectory = outputDirectory;

      if (!Lib.IsGelijk(old, outputDirectory))
      {
        VulTools(this);
      }
    }

    private StackPanel CreateStapStack(Panel parent)
    {
      StackPanel res = new StackPanel() { Orientation = Orientation.Vertical };
      parent.Children.Add(res);

      return res;
    }

    public static void EnableTabs(ScenaWizValidator validator, bool value)
    {
      // All static helpers resolve Main through GetMain and do nothing when the validator or its
      // Main is null, as Main is after Vernietig.
      ScenaWizMain main = GetMain(validator);
      if (main != null)
      {
        main.EnableTabs(value);
      }
    }

    public static void VulTools(ScenaWizValidator validator)
    {
      ScenaWizMain main = GetMain(validator);
      if (main != null)
      {
        main.VulTools();
      }
    }

    public static void StartScenario(ScenaWizValidator validator)
    {
      ScenaWizMain main = GetMain(validator);
      if (main != null)
      {
        main.StartScenario();
      }
    }

    public static void NaarTools(ScenaWizValidator validator)
    {
      ScenaWizMain main = GetMain(validator);
      if (main != null)
      {
        main.NaarTools();
      }
    }

    private static ScenaWizMain GetMain(ScenaWizValidator validator)
    {
      ScenaWizMain res = null;

      if (validator != null)
      {
        res = validator.Main;
      }

      return res;
    }
  }
}
