/*
 * Reverses the packing: it reads index.xml and resources.dat from the data directory and rebuilds
 * every packed file under a working output directory, next to copies of the loose top-level files.
 * Start cleans or creates the working directory and checks StartupPars.IsIngepakt. DoPakUit then
 * copies the loose files, loads the segments from the index, activates PackReader on the data
 * directory and writes each segment's bytes to its relative path. FileUnPackerData holds the
 * paths, segments and log lines, and the log is written to the working directory and opened at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obraro
{
	public static class FileUnPacker
	{
		public const string mcUitPakLog = "uitpak_log.txt";

		public static void Start()
		{
			FileUnPackerData packData = new FileUnPackerData();
			// Combining a single-element array returns DataDir unchanged.
			string resourceDir = Path.Combine(new string[] { StartupPars.DataDir });
			string werkDir = Path.Combine(StartupPars.OutPutDir,
				enumAppMode.pakuit.ToString());

			packData.RegisterPaden(resourceDir, werkDir);

			if (CreateCleanWerkDir(packData.WerkDir))
			{
				packData.RegisterInfo("Files en/of directories gewist.");
			}

			// Without a packed source nothing is extracted; only the log is written.
			if (StartupPars.IsIngepakt)
			{
				DoPakUit(packData);
			}
			else
			{
				packData.RegisterSection("");
				packData.RegisterSection("Kan niet uitpakken. Vulling niet (correct) ingepakt.");
			}
			WriteLog(packData);
		}

		private static void DoPakUit(FileUnPackerData packData)
		{
			CopyResourceFiles(packData);
			// Segments come from the index in the data directory. Segments with an error are
			// logged as they are registered.
			var segments = PackReader.LeesIndexFile(packData.IndexFilePad);
			foreach (var segment in segments)
			{
				packData.RegisterSegment(segment);
			}

			var startTime = DateTime.Now;
			PakUit(packData);
			var endTime = DateTime.Now;
			var dt = (int)(endTime - startTime).TotalMilliseconds;

			var nSegmenten = packData.Segmenten.Count();
			packData.RegisterSection("Tijdmeting:");
			packData.RegisterInfo(nSegmenten.ToString() + " files uitgepakt in "
				+ dt.ToString() + " ms.");
		}

		/// <summary>
		/// The pack's own resources.dat, index.xml and pack log are not copied. An existing target
		/// is never overwritten, and a failed copy is logged while the loop continues.
		/// </summary>
		private static void CopyResourceFiles(FileUnPackerData packData)
		{
			packData.RegisterSection("Copieer niet ingepakte files:");
			string[] filePads = Directory.GetFiles(packData.ResourceDir);
			foreach (var pad in filePads)
			{
				string filename = Path.GetFileName(pad);
				if (Lib.IsGelijk(filename, "resources.dat"))
				{
					continue;
				}
				if (Lib.IsGelijk(filename, "index.xml"))
				{
					continue;
				}
				if (Lib.IsGelijk(filename, "inpak_log.txt"))
				{
					continue;
				}

				string target = Path.Combine(packData.WerkDir, filename);
				if (!File.Exists(target))
				{
					try
					{
						File.Copy(pad, target);
						packData.RegisterInfo("File gecopieerd: " + pad);
					}
					catch (Exception ex)
					{
						string logTekst = "Fout (" + ex.Message + ") bij copieren: " + pad;
						packData.RegisterInfo(logTekst);
					}
				}
				else
				{
					packData.RegisterInfo("Kon file niet copieren om dat doelbestand al bestaat. " + pad);
				}
			}
		}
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

		private static void WriteLog(FileUnPackerData data)
		{
			string filePad = Path.Combine(data.WerkDir, mcUitPakLog);
			using (StreamWriter writer = new StreamWriter(filePad, false))
			{
				var appInfo = data.AppInfo;
				writer.WriteLine("****************************************************************************************");
				writer.WriteLine("UITPAK-LOG:");
				writer.WriteLine("Uitvoerdatum: " + DateTime.Now.ToString());
				writer.WriteLine("Werknaam:  " + appInfo.WerkNaam);
				writer.WriteLine("Versie:    " + appInfo.FullVersionDesc);
				writer.WriteLine("****************************************************************************************");
				writer.WriteLine("");
				foreach (var regel in data.InfoLines)
				{
					writer.WriteLine(regel);
				}
			}
			Lib.OpenDocInNotePad(filePad);
		}
		#region PakUit
		/// <summary>
		/// PackReader must be activated on ResourceDir before LeesBuffer is called. The shuffle
		/// reorders data.Segmenten itself, so files are written in random order.
		/// </summary>
		private static void PakUit(FileUnPackerData data)
		{
			data.RegisterSection("Start uitpakken: " + data.CurResourceFilePad);
			PackReader.SetActive(true, data.ResourceDir);

			var segmenten = data.Segmenten;
			Lib.RandomFuncs.Shuffle(segmenten);
			foreach (var segment in segmenten)
			{
				ProcessSegment(segment, data);
			}
		}


		private static void ProcessSegment(BufferSegment segment, FileUnPackerData data)
		{
			if (segment != null)
			{
				if (segment.HasError)
				{
					// error mee genomen in data.RegisterSegment: niet hier doen (dubbel).
				}
				else
				{
					var buffer = PackReader.LeesBuffer(segment);
					WriteBuffer(buffer, segment, data);
				}
			}
		}

		private static byte[] ReadBuffer(BufferSegment segment, FileStream inputStream)
		{
			byte[] buffer = new byte[segment.Lengte];
			inputStream.Read(buffer, 0, segment.Lengte);
			return buffer;
		}
		/// <summary>
		/// Any missing directory on the way to the target is created and logged by its relative
		/// name. The file is then written with the segment's length.
		/// </summary>
		private static void WriteBuffer(byte[] buffer, BufferSegment segment, FileUnPackerData data)
		{
			string filePad = data.GetTargetPad(segment.RelPad);
			string dirPad = Path.GetDirectoryName(filePad);
			if (!Directory.Exists(dirPad))
			{
				var dirInfo = Directory.CreateDirectory(dirPad);
				data.RegisterSection("Directory gecreeerd: " + segment.RelDir);
			}

			// OpenOrCreate does not truncate an existing file; the working directory was emptied
			// first, so the file is new.
			using (FileStream outStream = new FileStream(filePad,
				FileMode.OpenOrCreate, FileAccess.Write))
			{
				outStream.Write(buffer, 0, segment.Lengte);
				outStream.Close();
			}
			data.RegisterInfo(filePad);
		}
		#endregion

	}

	/// <summary>
	/// Plays the same role as FilePackerData for an unpack run, but both pack files are looked up
	/// in ResourceDir and WerkDir is passed in whole.
	/// </summary>
	public class FileUnPackerData
	{
		public MetaAppInfo AppInfo { get; private set; }

		public string ResourceDir { get; private set; }
		public string WerkDir { get; private set; }

		public List<BufferSegment> Segmenten
		{
			get;
			private set;
		}

		private string _cIndent = "  ";

		public List<string> InfoLines = new List<string>();

		public FileUnPackerData()
		{
			AppInfo = MetaAppInfo.Create();
			Segmenten = new List<BufferSegment>();
		}

		/// <summary>
		/// The pack and index files are read from the input directory, whereas the packer writes
		/// them to its working directory.
		/// </summary>
		public string CurResourceFilePad
		{
			get
			{
				return Path.Combine(ResourceDir, "resources.dat");
			}
		}
		public string IndexFilePad
		{
			get
			{
				return Path.Combine(ResourceDir, "index.xml");
			}
		}

		#region publics
		public void RegisterPaden(string resourceDir, string werkDir)
		{
			ResourceDir = resourceDir;
			RegisterSection("Input directory:");
			RegisterInfo(ResourceDir);

			WerkDir = werkDir;
			RegisterSection("Output directory:");
			RegisterInfo(WerkDir);

			Segmenten.Clear();
		}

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
					// Only failures are logged here. Successful files are logged by WriteBuffer
					// under their full target path.
					string inline = "fout: "
						+ segment.RelPad
						+ "  "
						+ segment.ErrorTekst
						+ " ("
						+ segment.ErrorTekst
						+ ")";
					InfoLines.Add(inline);
				}
			}
		}

		/// <summary>
		/// This field is static, so the last directory seen is shared across all instances. A
		/// section header is written each time the directory changes, and an empty directory name
		/// is shown as ".".
		/// </summary>
		private static string _curDir = "@#$-dummy-$#@";
		public void RegisterGeschrevenFile(string pad)
		{
			if (!string.IsNullOrEmpty(pad))
			{
				string dirName = Path.GetDirectoryName(pad);
				if (_curDir != dirName)
				{
					_curDir = dirName;
					RegisterSection("Directory: " + (dirName == "" ? "." : dirName));
				}
				RegisterInfo(pad);
			}
		}

		#endregion

		#region RelPad

		/// <summary>
		/// Returns null for a null or empty relative path; otherwise, for example, "img\a.png"
		/// becomes that path under WerkDir.
		/// </summary>
		public string GetTargetPad(string relPad)
		{
			string result = null;
			if (!string.IsNullOrEmpty(relPad))
			{
				result = Path.Combine(WerkDir, relPad);
			}
			return result;
		}
		#endregion

	}

}
