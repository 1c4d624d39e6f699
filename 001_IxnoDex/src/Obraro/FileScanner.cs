using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace Obraro
{
    /// <summary>
    /// Searches a folder tree for files, at most MaxSearchLevel folders deep. With stopAtMatch a
    /// folder below the top one that holds a match is not searched further down, so the files of
    /// an app's own data folders are not taken for apps.
    /// </summary>
    public class FileScanner
    {
        public static int MaxSearchLevel = 3;

        /// <summary>
        /// The matches keyed by the name of the folder that holds them; the first match of a
        /// folder is kept, and a later folder of the same name is keyed "name 1", "name 2", ...
        /// </summary>
        public static SortedDictionary<string, FileInfo> FindFile(string dir, string pattern, int level = 0, bool stopAtMatch = true)
        {
            var result = new SortedDictionary<string, FileInfo>();
            foreach (string file in Scan(dir, pattern, level, stopAtMatch))
            {
                var info = new FileInfo(file);
                if (result.Values.Any(x => x.DirectoryName == info.DirectoryName)) continue;
                string key = info.Directory.Name;
                for (int n = 1; result.ContainsKey(key); n++) key = info.Directory.Name + " " + n;
                result.Add(key, info);
            }
            return result;
        }

        /// <summary>
        /// The full paths of the files named fileName; each is also shown in list when one is given.
        /// </summary>
        public List<string> FindFiles(string dir, string fileName, ItemsControl list, bool stopAtMatch)
        {
            var result = Scan(dir, fileName, 0, stopAtMatch);
            if (list != null)
            {
                list.Dispatcher.Invoke(new Action(() => result.ForEach(x => list.Items.Add(x))));
            }
            return result;
        }

        private static List<string> Scan(string dir, string pattern, int level, bool stopAtMatch)
        {
            var result = new List<string>();
            try
            {
                result.AddRange(Directory.GetFiles(dir, pattern));
                if (level < MaxSearchLevel && !(stopAtMatch && level > 0 && result.Count > 0))
                {
                    foreach (string subDir in Directory.GetDirectories(dir))
                    {
                        result.AddRange(Scan(subDir, pattern, level + 1, stopAtMatch));
                    }
                }
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
            {
            }
            return result;
        }
    }
}
