/*
 * Holds the static directory settings that the program builds file paths from. InitConfigFilePad
 * picks the configuration file, falling back to Resources/Config.xml beside the executing
 * assembly, and derives SystemDir from that file's folder. InitDirs can later replace SystemDir
 * with a folder under StartupPars.DataDir. BelDir, EindBelDir and SystemFilePath use whichever
 * SystemDir was set last, and ContentFilePath uses DefItem.ContentDir.
 */
namespace Obraro
{
   using System;
   using System.IO;
   using System.Reflection;
   using System.Xml;

   using System.Windows.Controls;
   using System.Windows;

   public class KwizzLib
   {
      #region Public static methods

      public static void InitConfigFilePad(string value)
      {
         // A path that ObraroFile.Exists rejects is not reported; the default config path is used
         // instead, without checking that it exists.
         if (!ObraroFile.Exists(value))
         {
            _configFilePad = DefaultConfigFilePath;
         }
         else
         {
            _configFilePad = value;
         }
         _configDir = Path.GetDirectoryName(_configFilePad);

         SystemDir = Path.Combine(_configDir, mcSubDirResourcesSystem);
         // XmlHelper.AchtergrondDir takes the content directory as it resolves at this moment.
         XmlHelper.AchtergrondDir = DefItem.ContentDir;
      }

      public static void InitDirs(XmlElement root)
      {
         // The root argument is not used; this overwrites the SystemDir that InitConfigFilePad
         // set.
         SystemDir = Path.Combine(StartupPars.DataDir, DefSpeler.SystemDir);
      }
      public static string SystemDir;

      private static string DefaultConfigFilePath
      {
         get
         {
            return Path.Combine(ResourcesPath(), mcConfigFileName);
         }
      }
      public static string BelDir { get { return Path.Combine(SystemDir, mcBelDir); } }
      public static string EindBelDir { get { return Path.Combine(SystemDir, mcEindBelDir); } }


      public static string SystemFilePath(string fileName)
      {
         string r = string.Empty;
         // An empty name gives an empty string; otherwise forward slashes become backslashes, so
         // "sub/x" ends in "System\sub\x".
         if (fileName != String.Empty)
         {
            r = Path.Combine(SystemDirPath(), fileName);
            r = r.Replace("/", "\\");
         }
         return r;
      }
      public static string ContentFilePath(string fileName)
      {
         string r = string.Empty;
         // Works like SystemFilePath, but relative to DefItem.ContentDir.
         if (fileName != String.Empty)
         {
            r = Path.Combine(DefItem.ContentDir, fileName);
            r = r.Replace("/", "\\");
         }
         return r;
      }

      private static string AppPath()
      {
         // This is the folder of the assembly holding this code, which ResourcesPath extends with
         // Resources.
         var fullPath = Assembly.GetExecutingAssembly().Location;
         var path = System.IO.Path.GetDirectoryName(fullPath);
         return path;
      }

      public static string ResourcesPath()
      {
         return Path.Combine(AppPath(), mcSubDirResources);
      }

      public static string SystemDirPath()
      {
         return SystemDir;
      }

      #region constructors
      public KwizzLib()
      {
      }
      #endregion constructors
      #endregion publice Methods

      #region Public constants
      private const string mcSubDirResources = "Resources";
      public const string mcSubDirResourcesSystem = "System";
      public const string mcSubDirResourcesContent = "Content";
      #endregion constants

      #region Private constants
      public const string mcConfigFileName = "Config.xml";

      private const string mcBelDir = "Bellen";
      private const string mcEindBelDir = "EindBellen";
    

      #endregion constants

      #region private fields
      static private string _configFilePad;
      static private string _configDir;
      #endregion fields
   }
}
