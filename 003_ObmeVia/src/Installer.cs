using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObmeVia
{
    /// <summary>
    /// Installs the downloaded updates (status finished) of the packages: each update is
    /// Download\&lt;version&gt; under its package with its version.xml. The actions of version.xml
    /// run in this order: rename directories and files, delete files and directories, copy files,
    /// replace executables, repair xml files. Paths in version.xml are relative to the package.
    /// The status goes installing, then done, and version.xml becomes the package's own.
    /// </summary>
    public class Installer : IWisbaar
    {
        private Updater _parentUpdater;
        private StatusDispatcher _msgSender;

        public Installer(Updater parent, StatusDispatcher msgSender)
        {
            _parentUpdater = parent;
            _msgSender = msgSender;
        }

        public void Vernietig()
        {
            _parentUpdater = null;
            _msgSender = null;
        }

        /// <summary>
        /// Installs at most maxCount updates (0 or less: all), the lowest versions first. After a
        /// priority update it stops, so the menu restarts first, unless ignorePriority.
        /// </summary>
        public void InstallUpdates(StatusManager statusManager, bool showWindow, FlagBW flag, int maxCount, bool ignorePriority)
        {
            // Updates are grouped per package and, within a package, ordered by version value, so
            // each package moves up one version at a time.
            var updates = statusManager.GetDownloadedUpdates()
                .OrderBy(u => u.PackageID).ThenBy(u => VersionHelper.GetVersion(u.UpdateVersion)).ToList();
            _msgSender.SendDebugLine(updates.Count.ToString() + " downloaded update(s) found.");
            int count = 0;
            foreach (var update in updates)
            {
                // maxCount 0 or less means no limit. count includes failed installs, so a failure
                // still uses up one of the maxCount turns.
                if (!flag.CanContinue || (maxCount > 0 && count >= maxCount)) break;
                count++;
                // The bar shows how many installs came before this one.
                if (showWindow) _msgSender.SendStatusProgressBar(count - 1, updates.Count);
                bool ok = InstallUpdate(statusManager, update, flag);
                // Only a successful priority update stops the run; after a failed one the loop
                // goes on with the next update.
                if (ok && update.IsPriorityUpdate == true && !ignorePriority) break;
            }
            // After a break the bar ends at the number of installs tried, out of all downloaded
            // updates.
            if (showWindow) _msgSender.SendStatusProgressBar(count, Math.Max(count, updates.Count));
        }

        private bool InstallUpdate(StatusManager statusManager, PackageUpdateInfo update, FlagBW flag)
        {
            // When version.xml cannot be read, the update is skipped with no status event and
            // counts as failed.
            var versionFile = XmlVersionFile.Read(update, true);
            if (versionFile == null) return false;

            _msgSender.SendPackageUpdateChange(update, -1, enumUpdateTaskType.install, update.Route, enumUpdateTaskStatus.start);
            // The installing status is written before any file is touched, so an install that is
            // cut off keeps that status.
            versionFile.SetStatus(enumVersionStatus.installing, true);
            var packageIDs = statusManager.PackageIDs;
            string target = update.PackagePath;
            string source = update.DownloadDir;
            bool ok = true;

            var dirs = versionFile.LijstDirectoriesToRename();
            var newDirs = versionFile.LijstNewNamesForDirRename();
            // Old and new names are paired by index, and entries beyond the shorter list are
            // ignored. Renames run first, so the later steps work on the new names.
            for (int i = 0; i < dirs.Count && i < newDirs.Count && flag.CanContinue; i++)
            {
                var result = Do(update, versionFile, packageIDs, enumInstallActie.RenameDirectory, enumBugCode.InstallRenameDirectory, target, dirs[i], newDirs[i],
                    (s, d) => Directory.Move(s, d));
                versionFile.SetDirRenamed(dirs[i], newDirs[i], result, true);
                // Only Error fails the install; OptionExcluded does not.
                ok &= result != enumUpdateResult.Error;
            }
            var files = versionFile.LijstFilesToRename();
            var newFiles = versionFile.LijstNewNamesForFileRename();
            for (int i = 0; i < files.Count && i < newFiles.Count && flag.CanContinue; i++)
            {
                var result = Do(update, versionFile, packageIDs, enumInstallActie.RenameFile, enumBugCode.InstallRenameFile, target, files[i], newFiles[i],
                    (s, d) => File.Move(s, d));
                versionFile.SetFileRenamed(files[i], newFiles[i], result, true);
                ok &= result != enumUpdateResult.Error;
            }
            foreach (var file in versionFile.LijstFilesToDelete().TakeWhile(x => flag.CanContinue))
            {
                var result = Do(update, versionFile, packageIDs, enumInstallActie.DeleteFile, enumBugCode.InstallDeleteFile, target, file, null,
                    (s, d) => { if (File.Exists(s)) File.Delete(s); });
                versionFile.SetFileDeleted(file, result, true);
                ok &= result != enumUpdateResult.Error;
            }
            foreach (var dir in versionFile.LijstDirectoriesToDelete().TakeWhile(x => flag.CanContinue))
            {
                var result = Do(update, versionFile, packageIDs, enumInstallActie.DeleteDirectory, enumBugCode.InstallDeleteDirectory, target, dir, null,
                    (s, d) => { if (Directory.Exists(s)) Directory.Delete(s, true); });
                versionFile.SetDirectoryDeleted(dir, result, true);
                ok &= result != enumUpdateResult.Error;
            }
            foreach (var file in versionFile.GetDownloadedFiles(false).TakeWhile(x => flag.CanContinue))
            {
                var result = Do(update, versionFile, packageIDs, enumInstallActie.CopyFile, enumBugCode.InstallFileCopy, source, file, Path.Combine(target, file),
                    (s, d) => { Lib.IO.CreateFileDir(d); File.Copy(s, d, true); });
                versionFile.SetFileCopied(file, result, true);
                ok &= result != enumUpdateResult.Error;
            }
            foreach (var exe in versionFile.GetDownloadedFiles(true).TakeWhile(x => flag.CanContinue))
            {
                // A running exe can be renamed but not overwritten: the old one moves aside first.
                var result = Do(update, versionFile, packageIDs, enumInstallActie.ReplaceExe, enumBugCode.InstallFileCopyExe, source, exe, Path.Combine(target, exe),
                    (s, d) =>
                    {
                        Lib.IO.CreateFileDir(d);
                        if (File.Exists(d))
                        {
                            // A leftover .old from an earlier install is removed first, because
                            // File.Move throws when its target already exists.
                            if (File.Exists(d + ".old")) File.Delete(d + ".old");
                            File.Move(d, d + ".old");
                        }
                        // No overwrite is needed here: d has just been moved aside or did not
                        // exist.
                        File.Copy(s, d);
                    });
                versionFile.SetExeReplaced(exe, result, true);
                ok &= result != enumUpdateResult.Error;
            }
            // Xml repairs are always reported as Skipped, never fail the install and do not check
            // the stop flag.
            foreach (var file in versionFile.LijstXmlRepairs())
            {
                // The protection code of an xml file is the menu's own; the monitor does not write it.
                _msgSender.SendInstallAction(update, enumInstallActie.XmlRepair, file, false, file, false, enumUpdateResult.Skipped, new string[0]);
                versionFile.SetXmlRepaired(file, enumUpdateResult.Skipped, true);
            }

            // A stop during the install counts as a failure, so a partly installed update is never
            // marked done.
            ok &= flag.CanContinue;
            if (ok)
            {
                // Only a fully successful install writes status done, makes version.xml the
                // package's own and archives it. After a failure the package keeps its earlier
                // version.xml.
                versionFile.ProcessTargetVersion(false);
                versionFile.SetStatus(enumVersionStatus.done, true);
                versionFile.SaveAs(Path.Combine(target, "version.xml"));
                versionFile.SaveToArchive(statusManager.RootOnwijsDirectory, update.Route, flag);
            }
            update.InventStatus();
            _msgSender.SendPackageUpdateChange(update, -1, enumUpdateTaskType.install, update.Route,
                ok ? enumUpdateTaskStatus.completed : enumUpdateTaskStatus.error, null);
            return ok;
        }

        /// <summary>
        /// Runs one action on sourceDir\relPath (to newName beside it, or to the given target path)
        /// and reports it; an action for an optional package that is not installed is excluded.
        /// </summary>
        private enumUpdateResult Do(PackageUpdateInfo update, XmlVersionFile versionFile, IEnumerable<string> packageIDs, enumInstallActie actie,
            enumBugCode bugCode, string sourceDir, string relPath, string newName, Action<string, string> action)
        {
            string src = Path.Combine(sourceDir, relPath);
            // With no newName the action works on src alone (delete). A rooted newName is used as
            // it is (copy, exe). Otherwise only the file name of newName is placed beside src:
            // relPath "a\b.txt" with newName "x\c.txt" gives target\a\c.txt.
            string dst = newName == null ? src : Path.IsPathRooted(newName) ? newName : Path.Combine(Path.GetDirectoryName(src), Path.GetFileName(newName));
            var result = enumUpdateResult.Success;
            var infoLines = new List<string>();
            // An excluded action is not run but is still reported, with result OptionExcluded.
            if (!versionFile.CheckInstallAction(actie, packageIDs, relPath))
            {
                result = enumUpdateResult.OptionExcluded;
            }
            else
            {
                try
                {
                    action(src, dst);
                }
                catch (Exception ex)
                {
                    result = enumUpdateResult.Error;
                    infoLines.Add(ex.Message);
                    StatusDispatcher.SendBug(_msgSender, bugCode, relPath, ex);
                }
            }
            // The flag after dst tells whether dst is a separate target rather than src itself.
            _msgSender.SendInstallAction(update, actie, src, false, dst, newName != null, result, infoLines);
            return result;
        }
    }
}
