/*
 * Generates Windows batch scripts as text and writes them to disk. GetMoveToBakBatchCode fills a
 * template that moves everything in the script's folder into a numbered backup folder.
 * WriteDistribBatch, WriteDeleteBatch and WriteToolCall pass their instructions to AddConfirm,
 * which wraps them in a second template with an echoed header, an optional warning, a Y/N prompt,
 * a log display and a pause. GetEchoTekst turns multi-line text into ECHO lines for both
 * templates. WriteBatch encodes the result with the console code page from GetCodePage, which runs
 * chcp.com once and caches the number for the process.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;

namespace ObmeVia
{
    /// <summary>
    /// Om CA mediaset (stam en backups) te ondersteunen
    /// </summary>
    public static class BatchFileCreator
    {
        /// <summary>
        /// Template filled by GetMoveToBakBatchCode, where the angle-bracket tokens are
        /// placeholders. If done.txt already exists in the target, the script stops at once.
        /// Otherwise it creates the target, or clears the old snapshot folder if the target exists.
        /// It then moves into the target every folder whose name does not start with the backup
        /// stem and every file except itself, and runs the inserted next actions. It writes
        /// done.txt only if the snapshot file exists by then. Its goto End jumps to a label this
        /// text does not contain, so the caller must append one, as GetBatchEnd does with :End.
        /// </summary>
        private const string cMoveToBakBatch =
            "set _backup_num=<BackUpNum>\r\n" +
            "\r\n" +
            "set trg=<StamBackup>%_backup_num%\r\n" +
            "set doneFile=%trg%\\done.txt\r\n" +
            "set snapFile=<RelSnapshotPath>\r\n" +
            "set snapDir=<RelSnapshotDir>\r\n" +
            "set _self=%~n0%~x0\r\n" +
            "\r\n" +
            ":: Ga na of de snapshot al gemaakt is. \r\n" +
            ":: Zo ja: verlaat de batch file.  \r\n" +
            "if exist %doneFile% goto SnapshotDone \r\n" +
            "\r\n" +
            "<Summary>\r\n" +
            "\r\n" +
            ":: Ga na of de backup directory al bestaat. \r\n" +
            ":: Zo niet: creeer deze.\r\n" +
            ":: Bestaat deze wel => gooi snapshot directorie weg als deze bestaat. \r\n" +
            "if not exist %trg% (\r\n" +
            "md %trg%\r\n" +
            ") else (\r\n" +
            "if exist %snapDir% rd /s /q %snapDir%\r\n" +
            ")\r\n" +
            "\r\n" +
            ":: Verplaats alle directories -die geen backup directory zijn- naar de backup directory. \r\n" +
            "for /D %%d in (.\\*) do (\r\n" +
            " call :DoDir %%~nxd\r\n" +
            ")\r\n" +
            "if not %errorlevel% == 0 goto ErrorWhileMoving\r\n" +
            "\r\n" +
            ":: Verplaats alle files -behalve dit batch bestand- naar de backup directory.\r\n" +
            "for %%a in (*) do ( \r\n" +
            "  call :DoFile %%a\r\n" +
            ")\r\n" +
            "if not %errorlevel% == 0 goto ErrorWhileMoving\r\n" +
            "\r\n" +
            "<NextActions>\r\n" +
            "\r\n" +
            ":: Schrijf vergrendelings file ALS SNAPSHOT GEMAAKT IS: \r\n" +
            "if exist %snapFile% (\r\n" +
            "echo snapshot completed: %DATE% %TIME% >> %doneFile%\r\n" +
            ")\r\n" +
            "\r\n" +
            ":: Melding: taak voltooid. \r\n" +
            "echo.\r\n" +
            "<DoneMessage>\r\n" +
            "echo.\r\n" +
            "goto End\r\n" +
            "\r\n" +
            ":DoDir\r\n" +
            "set _dirName=%* \r\n" +
            "set _stam=%_dirName:~0,<StamBackupLength>%\r\n" +
            "if /I not \"%_stam%\" == \"<StamBackup>\" (\r\n" +
            "   move /Y \"%_dirName%\" \".\\%trg%\\%_dirName%\" >nul 2>nul\r\n" +
            ")\r\n" +
            "exit /B\r\n" +
            "\r\n" +
            ":DoFile\r\n" +
            "set _fileName=%*\r\n" +
            "if /I not \"%_fileName%\" == \"%_self%\" (\r\n" +
            "   move /Y \".\\%_fileName%\" \".\\%trg%\\%_fileName%\" >nul 2>nul\r\n" +
            ")\r\n" +
            "exit /B\r\n" +
            "\r\n" +
            ":ErrorWhileMoving\r\n" +
            "echo.\r\n" +
            "echo Error while moving files and directories.\r\n" +
            "echo Close all documents and retry. \r\n" +
            "echo.\r\n" +
            "goto End\r\n" +
            "\r\n" +
            ":SnapshotDone\r\n" +
            "echo.\r\n" +
            "echo Snapshot is already made. \r\n" +
            "echo.\r\n" +
            "goto End\r\n";

        /// <summary>
        /// Template used by AddConfirm, which replaces all six placeholders, using empty text where
        /// an option is off. The :END label comes after the instruction, so a prompt answered with
        /// anything but Y jumps past the work and the pause straight to endlocal.
        /// </summary>
        private const string cConfirmBatch =
            "@echo off\r\n" +
            "setlocal\r\n" +
            "<header>\r\n" +
            "ECHO.\r\n" +
            "<warning>\r\n" +
            "<question>\r\n" +
            "ECHO.\r\n" +
            "ECHO Verwerking gestart!\r\n" +
            "<instruction>\r\n" +
            "<logfile>\r\n" +
            "ECHO Verwerking voltooid!\r\n" +
            "<wait>\r\n" +
            ":END\r\n" +
            "endlocal";

        #region GetMoveToBakBatchCode
        /// <summary>
        /// Retourneert batchcode die directories en files verplaatst.
        /// Batch code:
        /// - maakt, tenzij al gemaakt, backup directory aan.
        /// - verplaatst alle directories -met uitzondering van de backup directory- naar de backup directory
        /// - verplaatst alle files -met uitzondering van de batch file zelf- naar de backup directory
        /// </summary>
        /// <remarks>Na deze aanroep KAN dit resultaat nog nabewerkt worden om addterende opdrachten op te nemen.</remarks>
        public static string GetMoveToBakBatchCode(string targetDirPath, string stamDirNameBackup,
                                                              string backupNum, string relSnapshotPath, string summary, string nextActions, string doneMessage)
        {
            // Placeholders are replaced one after another over the whole text, so summary text
            // containing a later token such as <NextActions> or <DoneMessage> is replaced as well.
            // Example: stem "bak_" and backupNum "3" give trg=bak_3 and a prefix length of 4.
            // DoDir then compares the first 4 characters of each folder name with bak_, so bak_1
            // and bak_3 stay in place.
            string tex = cMoveToBakBatch;
            tex = tex.Replace("<StamBackup>", stamDirNameBackup);
            // stamDirNameBackup must not be null, since its Length is read here.
            tex = tex.Replace("<StamBackupLength>", stamDirNameBackup.Length.ToString());
            tex = tex.Replace("<BackUpNum>", backupNum);
            tex = tex.Replace("<RelSnapshotPath>", relSnapshotPath);
            // The snapshot folder is the directory part of the relative snapshot path:
            // bak_3\snap\list.txt gives bak_3\snap, which the script deletes before a repeat move
            // into an existing target. A path with no folder part gives an empty string here.
            tex = tex.Replace("<RelSnapshotDir>", Path.GetDirectoryName(relSnapshotPath));
            tex = tex.Replace("<Summary>", summary);
            tex = tex.Replace("<NextActions>", nextActions);
            // Only the done message is converted into ECHO lines; summary and nextActions are
            // inserted as raw batch code.
            tex = tex.Replace("<DoneMessage>", GetEchoTekst(doneMessage));
            return tex;
        }
        #endregion GetMoveToBakBatchCode


        /// <summary>
        /// Starts a script with echo off and setlocal, so variables the script sets disappear when
        /// it ends. A null or empty header adds no ECHO lines.
        /// </summary>
        public static string GetBatchStart(string headerTekst)
        {
            string batch = "@echo off" + Environment.NewLine + "setlocal" + Environment.NewLine;
            if (!string.IsNullOrEmpty(headerTekst))
            {
                batch += GetEchoTekst(headerTekst);
            }

            return batch;
        }


        /// <summary>
        /// Any answer other than Y, including just Enter, jumps to the :Leave label from
        /// GetBatchEnd, which skips the pause. Batch labels match regardless of case, so LEAVE
        /// finds :Leave.
        /// </summary>
        public static string GetContinueConfirmation()
        {
            string bat = "ECHO." +
                         Environment.NewLine + "SET /P AREYOUSURE=Doorgaan (Y/[N])?" +
                         Environment.NewLine + "IF /I \"%AREYOUSURE%\" NEQ \"Y\" GOTO LEAVE";
            return bat;
        }


        /// <summary>
        /// Reaching :End pauses so the output stays readable, while a jump to :Leave ends without
        /// pausing. exit without /B closes the whole cmd.exe session, not just the script.
        /// </summary>
        public static string GetBatchEnd()
        {
            string batch = ":End";
            batch += Environment.NewLine + "pause";                              //  so scripting users can look at their output before it is cleared
            batch += Environment.NewLine + ":Leave";
            batch += Environment.NewLine + "endlocal";
            batch += Environment.NewLine + "exit";
            return batch;
        }


        /// <summary>
        /// Deletes the running script by its full path (%~f0). The label-less goto in parentheses
        /// ends the batch context while the rest of the line still runs, so cmd does not complain
        /// afterwards that the batch file is missing.
        /// </summary>
        public static string GetBatchSelfDelete()
        {
            return "(goto) 2>nul & del \"%~f0\"";
        }

        /// <summary>
        /// The same command with the parenthesis, redirect and ampersand caret-escaped and the
        /// percent sign doubled. Use it when another batch line emits this line, for example
        /// through ECHO, so that the plain form is what arrives.
        /// </summary>
        public static string GetBatchSelfDeleteEscaped()
        {
            return "(goto^) 2^>nul ^& del \"%%~f0\"";


        }


        #region EchoLinesToFile - in bestand plaatsen
        /// <summary>
        /// Als overwite=true dan overschrijf
        /// Retourneert: het resultaat van de aanroep
        /// </summary>
        public static string EchoLinesToFile(string lines, string fileName, bool overwrite)
        {
            string batch1 = string.Empty;

            // Null or empty input yields an empty string. Otherwise each line becomes an ECHO
            // redirected to fileName, and an empty line becomes ECHO. so that a blank line is
            // written. Example: "a\r\nb" to log.txt with overwrite gives ECHO a >log.txt, then
            // ECHO b >>log.txt.
            if (!string.IsNullOrEmpty(lines))
            {
                string[] parts = lines.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                foreach (string line100 in parts)
                {
                    // batch1 is empty only before the first line is appended, so only that line
                    // can use > and truncate the file; all later lines append with >>.
                    bool isFirstLine = string.IsNullOrEmpty(batch1);
                    batch1 = batch1 + "ECHO";
                    batch1 = batch1 + (!string.IsNullOrEmpty(line100) ? " " + line100 : ".");
                    batch1 = batch1 + " ";
                    batch1 = batch1 + (overwrite && isFirstLine ? ">" : ">>");
                    batch1 = batch1 + fileName;
                    batch1 = batch1 + Environment.NewLine;
                }
            }
            return batch1;
        }
        #endregion EchoLinesToFile - in bestand plaatsen





        /// <summary> 
        /// Null en lege strings worden ECHO. 
        /// </summary>
        public static string GetEchoTekst(string text, bool endsWithNewline = true)
        {
            // Splits on Environment.NewLine and emits one ECHO per part. Empty or whitespace-only
            // parts become ECHO. so that cmd prints a blank line instead of its echo-state
            // message. Null counts as empty and gives a single ECHO. line. A trailing newline
            // creates an extra part, so "A\r\nB\r\n" gives ECHO A, ECHO B and ECHO.
            string batch1 = string.Empty;
            string[] parts = (text ?? string.Empty).Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            foreach (string line100 in parts)
            {
                batch1 = batch1 + "ECHO";

                if (line100.Trim().Length == 0)
                {
                    batch1 = batch1 + ".";
                }
                else
                {
                    batch1 = batch1 + " " + line100;
                }
                // With endsWithNewline false the ECHO commands are joined with no separator, so
                // only single-line text gives one usable command.
                if (endsWithNewline)
                {
                    batch1 = batch1 + Environment.NewLine;
                }
            }

            return batch1;
        }




        /// <summary>
        /// Schrijf batch instructie naar bestand.
        /// Alle directories worden aangemaakt
        /// Tekst wordt aangepast aan codepage
        /// Bestaand instructie batch bestand wordt verwijderd.
        /// </summary>
        public static void WriteBatch(string instructions, string path)
        {
            // A null or empty path writes nothing and raises no error; File.WriteAllText replaces
            // any existing file at the path.
            if (!string.IsNullOrEmpty(path))
            {
                Lib.IO.CreateFileDir(path);

                // The text is encoded with the console code page from GetCodePage so that
                // characters outside ASCII read correctly when cmd.exe runs the script.
                int codepage = GetCodePage();
                File.WriteAllText(path, instructions, Encoding.GetEncoding(codepage));
            }
        }





        /// <summary>
        /// Always asks for confirmation and pauses at the end, and shows no log file. With
        /// addWarning set, cBulkWarning is echoed after the header.
        /// </summary>
        public static void WriteDistribBatch(string instructions, string headerTekst, string batchFilePath, bool addWarning)
        {
            string warning = string.Empty;
            if (addWarning) warning = cBulkWarning;

            //	voeg tekst header aan batch file toe
            //	voeg vraag of gebruiker wil doorgaan aan batch file toe
            string text = AddConfirm(instructions, headerTekst, warning, true, string.Empty, true);
            WriteBatch(text, batchFilePath);
        }

        /// <summary>
        /// Built the same way as WriteDistribBatch: confirmation prompt, pause, optional bulk
        /// warning and no log file.
        /// </summary>
        public static void WriteDeleteBatch(string instructions, string headerTekst, string batchFilePath, bool addWarning)
        {
            string warning = string.Empty;
            if (addWarning) warning = cBulkWarning;

            //	voeg tekst header aan batch file toe
            //	voeg vraag of gebruiker wil doorgaan aan batch file toe
            string text = AddConfirm(instructions, headerTekst, warning, true, string.Empty, true);
            WriteBatch(text, batchFilePath);
        }



        public static void WriteToolCall(string relExePad, string tool_name, string[] args, string postInstructions,
                                                   string title, string headerComment, string rootOnwijsDir, string releaseKey,
                                                   string batchFilePath, string logFile, bool addWarning, bool doAsk, bool doWait)
        {
            // Nothing is written when the batch path or exe path is empty, or when no exe exists
            // at relExePad resolved against the batch file's folder. The caller gets no signal in
            // these cases.
            if (!string.IsNullOrEmpty(batchFilePath) && !string.IsNullOrEmpty(relExePad))
            {
                string absExePad = Path.Combine(Path.GetDirectoryName(batchFilePath), relExePad);
                if (File.Exists(absExePad))
                {
                    // start /W waits for the tool to exit before postInstructions and the log
                    // display run. The exe is called by its relative path, so the script must run
                    // with its own folder as the working directory. args must not be null, because
                    // string.Join throws on a null array.
                    string instruction = "start /W " + relExePad + " " + tool_name + " " + string.Join(" ", args);
                    if (!string.IsNullOrEmpty(postInstructions))
                    {
                        instruction = instruction + Environment.NewLine + postInstructions;
                    }

                    string warning = string.Empty;
                    if (addWarning) warning = cBulkWarning;

                    // The header is the title, a blank line, the version, creation time, release
                    // and root folder, another blank line, then headerComment. AddConfirm later
                    // turns each line into an ECHO and each blank one into ECHO.
                    string headerText = title + Environment.NewLine + Environment.NewLine;
                    headerText = headerText + "  ObmeVia:  5.5.7.5" + Environment.NewLine;
                    headerText = headerText + "  Creatie datum:  " + Lib.GetDateTimeString() + Environment.NewLine;
                    headerText = headerText + "  Release:        " + releaseKey + Environment.NewLine;
                    headerText = headerText + "  RootOnwijsDir   " + rootOnwijsDir + Environment.NewLine + Environment.NewLine;
                    headerText = headerText + headerComment;

                    //	voeg instructies toe aan een 'bevestig vraag' door gebruiker aan de batch file
                    string text100 = AddConfirm(instruction, headerText, warning, doAsk, logFile, doWait);
                    WriteBatch(text100, batchFilePath);
                }
            }
        }




        /// <summary>
        /// Ends with a newline, and AddConfirm adds another, so the two warning lines print
        /// followed by two ECHO. blank lines.
        /// </summary>
        public static string cBulkWarning = "Let op!!" + Environment.NewLine + "Er worden (bulk) aanpassingen in de OnwijsRootDirectory gemaakt." + Environment.NewLine;
        #region AddConfirm - instruction-batch afmaken - wordt door WriteDistribBatch, WriteDeleteBatch en WriteToolCall gebruikt
        /// <summary>
        /// Replacement runs over the whole text, and the instruction goes in first. A literal
        /// &lt;header&gt;, &lt;question&gt;, &lt;logfile&gt;, &lt;wait&gt; or &lt;warning&gt;
        /// inside the instruction, or a later token inside the header, is therefore replaced by the
        /// following steps. The header is echoed, while the instruction goes in as raw batch code.
        /// </summary>
        private static string AddConfirm(string instruction, string header, string warning, bool doAsk, string logFile, bool doWait)
        {
            string headerText = GetEchoTekst(header);
            string bat = cConfirmBatch;

            bat = bat.Replace("<instruction>", instruction);
            bat = bat.Replace("<header>", headerText);

            //  confirmMsg
            if (doAsk)
            {
                // GOTO END targets the template's :END label, which skips the instruction, the log
                // display and the pause.
                string confirmMsg = ":PROMPT" + Environment.NewLine +
                                            "SET /P AREYOUSURE=Doorgaan (Y/[N])?" + Environment.NewLine +
                                            @"IF /I ""%AREYOUSURE%"" NEQ ""Y"" GOTO END";
                bat = bat.Replace("<question>", confirmMsg);
            }
            else
            {
                bat = bat.Replace("<question>", string.Empty);
            }

            //  logfile
            if (!string.IsNullOrEmpty(logFile))
            {
                // The log file's contents are printed with TYPE between two blank lines, after the
                // instruction has run.
                string logMsg = "ECHO.";
                logMsg = logMsg + Environment.NewLine + "TYPE " + logFile;
                logMsg = logMsg + Environment.NewLine + "ECHO.";
                bat = bat.Replace("<logfile>", logMsg);
            }
            else
            {
                bat = bat.Replace("<logfile>", string.Empty);
            }

            //  wait
            if (doWait)
            {
                // PAUSE keeps the window open at the end, and only when the prompt was answered
                // with Y.
                bat = bat.Replace("<wait>", "PAUSE" + Environment.NewLine);
            }
            else
            {
                bat = bat.Replace("<wait>", string.Empty);
            }

            //  warning
            if (!string.IsNullOrEmpty(warning))
            {
                // The extra newline adds one more blank ECHO. line after the warning text.
                string warningTekst = GetEchoTekst(warning + Environment.NewLine);
                bat = bat.Replace("<warning>", warningTekst);
            }
            else
            {
                bat = bat.Replace("<warning>", "");
            }

            return bat;
        }
        #endregion AddConfirm - wordt door WriteDistribBatch, WriteDeleteBatch en WriteToolCall gebruikt



        #region CODEPAGE

        private static int _codePage = int.MinValue;
        //  bepaal de codepage via de uitvoer van chcp.com
        private static int GetCodePage()
        {
            // The cached value is set on the first call, including when the 850 fallback is used,
            // so chcp.com runs at most once per process.
            int codePage = _codePage;

            //  if code page is not yet determined
            if (codePage == int.MinValue)
            {
                //  read the output of chcp.com
                string output = String.Empty;
                try
                {
                    // Reads the redirected output to the end before WaitForExit. Any exception
                    // leaves output empty, which leads to the fallback below.
                    Process p = new Process();
                    p.StartInfo.FileName = "chcp.com";
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.Start();
                    output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                }
                catch
                {}

                //  Get the index of character ':' from the output
                int index = output.IndexOf(':');

                //  if char ':' is found, parse the value after it
                if(index > -1)
                {
                    // Only the text after the first colon is parsed, so localized output still
                    // works: "Active code page: 850" gives 850. TryParse sets codePage to 0 on
                    // failure, which is why it is reset to the sentinel here.
                    if (!int.TryParse(output.Substring(index + 1).Trim(), out codePage))
                    {
                        codePage = int.MinValue;
                    }
                }

                //  if CodePage can't be found, use default value 850
                if (codePage == int.MinValue)
                {
                    // A missing colon, unparsable text or a failed start of chcp.com all end at
                    // 850.
                    codePage = 850;
                }

                //  save CodePage
                _codePage = codePage;
            }

            return codePage;
        }
        #endregion CODEPAGE
    }
}
