/*
 * A command-line tool that compares an application folder against a reference release and opens
 * the resulting analysis file. The constructor stores four arguments as properties, and
 * ArgPropNames lists them by name for reflection-based help entries. DoTaak runs with a
 * BackgroundWorker and reads its own values from positions 3 to 6 of the args it receives. It
 * passes them to ProcessSnapshot.CompareApps, then starts a process on the analysis path when a
 * file name comes back.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace  ObmeVia
{
   public class ToolAppCompare : ToolLogicBase, IWisbaar
   {
      public string TargetDir { get; private set; }
      public string RefReleaseKey { get; private set; }
      public string RefAppKey { get; private set; }
      public string AppRootPath { get; private set; }

      //--------------------------------------------------------------------------------------------
      public ToolAppCompare( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args ) 
         : base( main, serviceTag, monitorConfigPad, isStubTesting, args )    
      {
          // These properties take positions 1 to 4 of args; DoTaak reads its inputs from its own
          // args parameter instead.
          TargetDir = GetPathFromCmdLineArg( args, 1 );
          RefReleaseKey = GetItemFromCmdLineArg( args, 2 );
          RefAppKey = GetItemFromCmdLineArg( args, 3 );
          AppRootPath = GetItemFromCmdLineArg( args, 4 );
      }

      public override void Vernietig()
      {
         // The loop worker is disposed before the base cleanup runs.
         _worker = DisposeLoopWorker( _worker );
         base.Vernietig();
      }
      //--------------------------------------------------------------------------------------------

      #region abstract overrides
      public override string CmdLineKeyWord => $"tool_appcompare";

      public override string ToolName => "Application compare";

      public override string WaitingDesc => "Comparing applications, please wait.";

      /// <summary>
      /// The names must equal the property names exactly, because the help lookup finds properties
      /// by name through reflection.
      /// </summary>
      public override string[] ArgPropNames => new string[] { "TargetDir", "RefReleaseKey", "RefAppKey", "AppRootPath" };

      protected override void DoTaak( BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, IEnumerable<ToolSwitch> switchFlags )
      {
          // Positions that are missing fall back to string.Empty through the default passed to
          // GetItemFromIndex.
          string appFolder = Lib.GetItemFromIndex<string>( args, 3, string.Empty );
          string refReleaseKey = Lib.GetItemFromIndex<string>( args, 4, string.Empty );
          string refAppKey = Lib.GetItemFromIndex<string>( args, 5, string.Empty );
         string appRootFolder = Lib.GetItemFromIndex<string>( args, 6, string.Empty );

         ProcessSnapshot ss = new ProcessSnapshot( bw, serviceTag, monitorConfigPath, isTesting );
         var analysisFile = ss.CompareApps( appFolder, refReleaseKey, refAppKey, appRootFolder );
         // A null or empty result means there is no analysis file, so no process is started.
         if (!string.IsNullOrEmpty( analysisFile ))
         {
            string path = AppPars.IO.GetAppCompareAnalysisFilePath( analysisFile );
            Utils.StartProcess( path, new string[0], null );
         }

         // The snapshot is cleaned up whether or not an analysis file was produced.
         Wisser.RuimOp< ProcessSnapshot >( ss );
      }
      #endregion

   }
}
