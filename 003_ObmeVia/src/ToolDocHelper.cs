/*
 * Builds the help text for the command-line tools. Reflection finds every concrete ToolLogicBase
 * subclass in the assembly that holds ToolHelp, and an empty instance of each is created. An
 * optional filter keeps only the tool whose CmdLineKeyWord matches, and the rest are sorted by
 * keyword. For each tool a TOOL header line, a numbered block of switches and a numbered block of
 * arguments go into the given ToolReport. Each block is collected under a key built from the
 * keyword and flushed to the log with a title once complete.
 */
using System.Linq;

namespace ObmeVia
{
  public static class ToolDocHelper
  {
    /// <summary>
    /// Returns true regardless of what CreateDesc writes.
    /// </summary>
    public static bool CreateHelpDoc( string toolFilterKeyWord, ToolReport report )
    {
      bool result = true;
      ToolDocHelper.CreateDesc(toolFilterKeyWord, report);
      return result;
    }

    private static void CreateDesc( string toolFilterKeyWord, ToolReport report )
    {
      System.Collections.Generic.List<ToolLogicBase> source = ToolDocHelper.CreateToolList();
      // A null or empty filter documents every tool. Otherwise only tools whose keyword
      // Lib.IsGelijk matches the filter are kept, so an unknown keyword produces no tool output.
      System.Linq.IOrderedEnumerable<ToolLogicBase> orderedEnumerable = string.IsNullOrEmpty(toolFilterKeyWord) ? source.OrderBy(( ToolLogicBase t ) => t.CmdLineKeyWord) : source.Where(( ToolLogicBase p ) => Lib.IsGelijk(p.CmdLineKeyWord, toolFilterKeyWord)).OrderBy(( ToolLogicBase t ) => t.CmdLineKeyWord);
      System.Collections.Generic.IEnumerator<ToolLogicBase> enumerator = orderedEnumerable.GetEnumerator();
      try
      {
        while ( enumerator.MoveNext() )
        {
          ToolLogicBase current = enumerator.Current;
          ToolDocHelper.CreateToolDesc(current, report);
        }
      }
      finally
      {
        if ( enumerator != null )
        {
          enumerator.Dispose();
        }
      }
    }

    private static void CreateToolDesc( ToolLogicBase tool, ToolReport report )
    {
      report.AddLogRegel("TOOL = " + Lib.Kootjes(tool.ToolName) + " (" + tool.CmdLineKeyWord + ")", true);
      ToolDocHelper.CreateToolSwitchLijst(tool, report);
      ToolDocHelper.CreateToolArgLijst(tool, report);
    }

    private static void CreateToolSwitchLijst( ToolLogicBase tool, ToolReport report )
    {
      // Switch lines are gathered under the key "<keyword>-switches" and reach the log only when
      // BlokToLog runs after the loop.
      string text = tool.CmdLineKeyWord + "-switches";
      int num = 0;
      System.Collections.Generic.IEnumerator<ToolSwitch> enumerator = tool.Switches.GetEnumerator();
      try
      {
        while ( enumerator.MoveNext() )
        {
          ToolSwitch current = enumerator.Current;
          // Null switches are skipped and not counted, so the numbering stays continuous over the
          // remaining switches.
          if ( current != null )
          {
            num++;
            report.AddBlokLogRegel(text, "");
            report.AddBlokLogRegel(text, ToolDocHelper.GetArgNrTekst(num) + "syntax: /" + current.LetterCode + "=<optie>");
            string text2 = "Opties:  " + string.Join(", ", current.Opties());
            report.AddBlokLogRegel(text, Lib.AddMargin(text2, ToolDocHelper.cMarge));
            string text3 = "Default: " + current.CurValueText;
            report.AddBlokLogRegel(text, Lib.AddMargin(text3, ToolDocHelper.cMarge));
          }
        }
      }
      finally
      {
        if ( enumerator != null )
        {
          enumerator.Dispose();
        }
      }
      report.BlokToLog(text, "Switches:");
    }

    private static void CreateToolArgLijst( ToolLogicBase tool, ToolReport report )
    {
      string text = tool.CmdLineKeyWord + "-args";
      int num = 0;
      System.Collections.Generic.IEnumerator<string> enumerator = tool.ArgPropNames.AsEnumerable().GetEnumerator();
      try
      {
        while ( enumerator.MoveNext() )
        {
          string current = enumerator.Current;
          // Only properties for which DocToolArg.Create returns an object are listed and numbered;
          // the others are skipped.
          DocToolArg docToolArg = DocToolArg.Create<ToolLogicBase>(current, tool);
          if ( docToolArg != null )
          {
            num++;
            report.AddBlokLogRegel(text, "");
            report.AddBlokLogRegel(text, ToolDocHelper.GetArgNrTekst(num) + docToolArg.ArgName);
            report.AddBlokLogRegel(text, Lib.AddMargin(docToolArg.Desc, ToolDocHelper.cMarge));
          }
        }
      }
      finally
      {
        if ( enumerator != null )
        {
          enumerator.Dispose();
        }
      }
      report.BlokToLog(text, "Commandline arguments:");
    }

    /// <summary>
    /// Right-aligns the number in three characters and appends a parenthesis: 7 gives "  7) " and
    /// 12 gives " 12) ".
    /// </summary>
    private static string GetArgNrTekst( int nr )
    {
      return nr.ToString().PadLeft(3) + ") ";
    }

    private static System.Collections.Generic.List<ToolLogicBase> CreateToolList()
    {
      System.Collections.Generic.List<ToolLogicBase> list = new System.Collections.Generic.List<ToolLogicBase>();
      System.Collections.Generic.List<System.Type> allToolTypes = ToolDocHelper.GetAllToolTypes();
      foreach ( System.Type current in allToolTypes ) {
        // Each type is instantiated through CreateEmpty so its keyword, name, switches and
        // argument names can be read without running the tool.
        ToolLogicBase toolLogicBase = ToolLogicBase.CreateEmpty(current);
        list.Add(toolLogicBase);
      }
      return list;
    }

    private static System.Collections.Generic.List<System.Type> GetAllToolTypes()
    {
      System.Collections.Generic.List<System.Type> list = new System.Collections.Generic.List<System.Type>();
      // Only non-abstract classes deriving from ToolLogicBase in ToolHelp's assembly qualify. A
      // new tool class there is therefore documented without any registration.
      System.Collections.Generic.IEnumerator<System.Type> enumerator = System.Reflection.Assembly.GetAssembly(typeof(ToolHelp)).GetTypes()
          .Where(( System.Type myType ) => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof(ToolLogicBase))).GetEnumerator();
      try
      {
        while ( enumerator.MoveNext() ) {
          System.Type current = enumerator.Current;
          list.Add(current);
        }
      }
      finally
      {
        if ( enumerator != null )
        {
          enumerator.Dispose();
        }
      }
      System.Collections.Generic.List<System.Type> result = list;
      return result;
    }

    /// <summary>
    /// Left margin, in characters, for the option, default and description lines under each
    /// numbered entry.
    /// </summary>
    private static int cMarge = 8;
  }
}
