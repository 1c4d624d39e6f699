/*
 * Packs the data directory into a working output directory. Loose files at the top of the resource
 * directory are copied unchanged, while every file in its subdirectories is appended to one
 * resources.dat, and index.xml records each file's relative path, offset and length. Start refuses
 * to run when the data directory already holds a resources.dat; otherwise it cleans or creates the
 * working directory, packs and times the run, then writes the index and a log. FilePackerData
 * carries the paths, the collected segments and the log lines through every step, and
 * RegisterPaden must be called on it before any relative path is asked for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Obraro
{
	public static class FilePacker
	{
		public const string cLogFile = "inpak_log.txt";

		public static void Start()
		{
			var packData = new FilePackerData();
			packData.RegisterPaden(StartupPars.DataDir,
				enumAppMode.pakin.ToString());

			// check IsIngepakt !!!!!
			var pakFilePad = Path.Combine(StartupPars.DataDir, "resources.dat");
			// An existing resources.dat in the source means it was already packed. The method
			// returns before the working directory is created, which is why WriteLog may find no
			// working directory.
			if(File.Exists(pakFilePad))
			{
				packData.RegisterSection("");
				packData.RegisterSection("Bron is al ingepakt. Kan niet nogmaals"
					+" ingepakt worden.");
				WriteLog(packData);
				return;
			}


			if(CreateCleanWerkDir(packData.WerkDir))
			{
				packData.RegisterInfo("Files en/of directories gewist.");
			}

			var startTime = DateTime.Now;
			var targetFilePad = packData.CurResourceFilePad;
			// The pack goes into the working directory that was just emptied, so the file starts
			// at length 0 and the first offset is 0.
			PakIn(targetFilePad, packData);

			var endTime = DateTime.Now;
			var dt = (int)(endTime - startTime).TotalMilliseconds;

			var nSegmenten = packData.Segmenten.Count();
			packData.RegisterSection("Tijdmeting:");
			packData.RegisterInfo(nSegmenten.ToString() + " files ingepakt in "
				+ dt.ToString() + " ms.");

			SchrijfXml(packData);
			WriteLog(packData);
		}

		/// <summary>
		/// Returns true only when something was actually deleted; a freshly created or already
		/// empty directory gives false.
		/// </summary>
		private static bool CreateCleanWerkDir(string pad)
		{
			bool rv = false;
			if (!Directory.Exists(pad))
			{
				Directory.CreateDirectory(pad);
			}
			else
			{
				var dirInfo = new DirectoryInfo(pad);
				foreach (var fileInfo in dirInfo.GetFiles())
				{
					fileInfo.Delete();
					rv = true;
				}
				foreach (var subDirinfo in dirInfo.GetDirectories())
				{
					subDirinfo.Delete(true);
					rv = true;
				}
			}
			return rv;
		}

		/// <summary>
		/// Segments are written in pack order under a single Index root and saved to index.xml.
		/// Segments with an error are included, carrying their error text.
		/// </summary>
		private static void SchrijfXml(FilePackerData data)
		{
			var xmlDoc = new XmlDocument();
			var nodeIndex = xmlDoc.CreateElement("Index");
			xmlDoc.AppendChild(nodeIndex);

			foreach(var segment in data.Segmenten)
			{
				segment.AddToTree(nodeIndex);
			}

			XmlHelper.SaveDocument(data.IndexFilePad, nodeIndex);
		}

		/// <summary>
		/// The lines collected in FilePackerData are written after a fixed header, and the file is
		/// then opened for viewing.
		/// </summary>
		private static void WriteLog(FilePackerData data)
		{
			string filePad = Path.Combine(data.WerkDir, cLogFile);
			if (!Directory.Exists(data.WerkDir))
			{
				// geen werkdir, geen output!
				filePad = Path.GetTempFileName();
			}
			using (StreamWriter writer = new StreamWriter(filePad, false))
			{
				var appInfo = data.AppInfo;
				writer.WriteLine("****************************************************************************************");
				writer.WriteLine("INPAK-LOG:");
				writer.WriteLine("Uitvoerdatum: " + DateTime.Now.ToString());
				writer.WriteLine("Werknaam:  " + appInfo.WerkNaam);
				writer.WriteLine("Versie:    " + appInfo.FullVersionDesc);
				writer.WriteLine("****************************************************************************************");
				writer.WriteLine("");
				foreach(var regel in data.InfoLines)
				{
					writer.WriteLine(regel);
				}
			}
			Lib.OpenDocInNotePad(filePad);
			
		}

		/// <summary>
		/// Top-level files are copied, not packed, and get no segment. Only directories go through
		/// ProcessDir, and they all share one open stream, so each file lands directly after the
		/// previous one.
		/// </summary>
		private static void PakIn(string tagetFile, FilePackerData data)
		{
			using (var fileStream = new FileStream(
				tagetFile, FileMode.OpenOrCreate, FileAccess.Write))
			{
				string resourcesFileName = Path.GetFileName(tagetFile);

				data.RegisterSection("Kopieer files:");
				// eerst main resource files
				foreach (string filePad in Directory.GetFiles(data.ResourceDir))
				{
					string inputFilename = Path.GetFileName(filePad);
					string outputFilePad = Path.Combine(data.WerkDir, inputFilename);
					// File.Copy without overwrite throws if the target exists; the working
					// directory was emptied beforehand.
					File.Copy(filePad, outputFilePad);
					data.RegisterInfo(inputFilename);
				}

				// dan directory's
				foreach (string dirPath in
					Directory.GetDirectories(data.ResourceDir))
				{
					ProcessDir(dirPath, data, resourcesFileName, fileStream);
				}
				fileStream.Close();
			}
		}
		private static void ProcessDir(string dirPath, FilePackerData data,
			string resourcesFileName, FileStream fileStream)
		{
			// GetRelPad returns null for a path outside ResourceDir, and such a directory and
			// everything below it is skipped without a log line.
			string relDirPath = data.GetRelPad(dirPath);
			if (relDirPath != null)
			{
				// process files in dir
				data.RegisterSection("Directory: " + relDirPath);
				string[] filePads = Directory.GetFiles(dirPath);
				foreach (string pad in filePads)
				{
					// The configuration file and an .xsd of the same name are left out of the
					// pack, and each one gets a log line.
					if (Lib.IsGelijk(pad, StartupPars.ConfigFilePad))
					{
						string logTekst = "Overgeslagen: " + data.GetRelPad(pad);
						data.RegisterInfo(logTekst);
						continue;
					}
					if (Lib.IsGelijk(Path.ChangeExtension(StartupPars.ConfigFilePad, ".xsd"), pad))
					{
						string logTekst = "Overgeslagen: " + data.GetRelPad(pad);
						data.RegisterInfo(logTekst);
						continue;
					}
					PakIn(pad, data, resourcesFileName, fileStream);
				}

				// verwerk sub-directory's (recursief)
				string[] dirPads = Directory.GetDirectories(dirPath);
				foreach (string pad in dirPads)
				{
					ProcessDir(pad, data, resourcesFileName, fileStream);
				}
			}
		}

		/// <summary>
		/// The offset is the stream's current length, which is the end of everything written so
		/// far. After files of 100 and 50 bytes, the next file gets StartIndex 150.
		/// </summary>
		private static void PakIn(string pad, FilePackerData data,
			string resourcesFileName, FileStream fileStream)
		{
			string relPad = data.GetRelPad(pad);
			BufferSegment bufferSegment
				= BufferSegment.CreateFromFile(
					pad, resourcesFileName, relPad, (int)fileStream.Length);
			// A failed read writes nothing, so the offset does not advance. Its segment is still
			// registered and ends up in the index with its error text.
			if (bufferSegment != null && !bufferSegment.HasError)
			{
				// EmptyBuffer releases the segment's copy of the bytes before the segment is kept
				// in the list for the index.
				var buffer = bufferSegment.EmptyBuffer();
				fileStream.Write(buffer, 0, bufferSegment.Lengte);
			}
			data.RegisterSegment(bufferSegment);
		}
	}

	/// <summary>
	/// Holds the state of a single pack run: the paths, the segments in pack order and the log
	/// lines that WriteLog prints.
	/// </summary>
	public class FilePackerData
	{
		public MetaAppInfo AppInfo { get; private set; }

		public string ResourceDir {get; private set;}
		public string WerkDir {get; private set;}

		public List<BufferSegment> Segmenten
		{
			get;
			private set;
		}

		private string _cIndent = "  ";

		public List<string> InfoLines = new List<string>();

		public FilePackerData()
		{
			AppInfo = MetaAppInfo.Create();
			Segmenten = new List<BufferSegment>();
		}

		/// <summary>
		/// Both output files live in WerkDir, so these paths are only valid after RegisterPaden.
		/// </summary>
		public string CurResourceFilePad
		{
			get
			{
				return Path.Combine(WerkDir, "resources.dat");
			}
		}
		public string IndexFilePad
		{
			get
			{
				return Path.Combine(WerkDir, "index.xml");
			}
		}

		#region publics
		/// <summary>
		/// WerkDir is OutPutDir combined with the given name. Segmenten is cleared so that a reused
		/// instance starts empty.
		/// </summary>
		public void RegisterPaden(string resourceDir, string werkDirName)
		{
			ResourceDir = resourceDir;
			RegisterSection("Input directory:");
			RegisterInfo(ResourceDir);

			WerkDir = Path.Combine(
				StartupPars.OutPutDir, werkDirName);
			RegisterSection("Output directory:");
			RegisterInfo(WerkDir);

			Segmenten.Clear();
		}

		/// <summary>
		/// Info lines are indented by two spaces, while a section adds a blank line followed by its
		/// unindented title.
		/// </summary>
		public void RegisterInfo(string regel)
		{
			InfoLines.Add(_cIndent + regel);
		}
		public void RegisterSection(string titel)
		{
			InfoLines.Add("");
			InfoLines.Add(titel);
		}

		public void RegisterSegment(BufferSegment segment)
		{
			if(segment != null)
			{
				Segmenten.Add(segment);
				if(segment.HasError)
				{
					string inline = "fout: "
						+ segment.ErrorTekst
						+ " ("
						+ segment.ErrorTekst
						+ ")";
					InfoLines.Add(inline);
				}
				else
				{
					// A successful segment is logged as path|offset|length, for example
					// "img\a.png|0|100".
					string inline = segment.RelPad + "|"
				+ segment.StartIndex.ToString() + "|"
				+ segment.Lengte.ToString();
					InfoLines.Add(inline);
				}
			}
		}

		#endregion

		#region RelPad

		/// <summary>
		/// Strips ResourceDir from the front of pad, comparing case-insensitively, then drops one
		/// leading backslash. With ResourceDir "C:\Data", the path "c:\data\img\a.png" gives
		/// "img\a.png". It returns null for an empty pad or one outside ResourceDir, and an empty
		/// string for ResourceDir itself.
		/// </summary>
		public string GetRelPad(string pad)
		{
			string result = null;
			if (!string.IsNullOrEmpty(pad))
			{
				if (pad.ToUpper().StartsWith(ResourceDir.ToUpper()))
				{
					result = pad.Substring(ResourceDir.Length);
				}
				if (result != null && result.Length > 0 && result[0] == '\\')
				{
					result = result.Substring(1);
				}
			}
			return result;
		}
		#endregion

	}

}
