/*
 * Routes directory and file queries either to PackReader, when it is active, or to System.IO. This
 * lets callers read the same way from a packed resource file as from the plain directory tree. The
 * choice is made on every call from PackReader.IsActive, so switching PackReader on redirects all
 * later calls.
 */
using System.Text;

namespace Obraro
{
	public static class ObraroDirectory
	{
		public static bool Exists(string path)
		{
			if (PackReader.IsActive)
			{
				return PackReader.DirectoryExists(path);
			}
			return System.IO.Directory.Exists(path);
		}

		public static string[] GetFiles(string path)
		{
			return GetFiles(path, false);
		}
		public static string[] GetFiles(string path, bool corrigeerVoorVariant)
		{
			// The variant correction is applied before either branch, so packed and unpacked
			// lookups use the same corrected path.
			string actPath = corrigeerVoorVariant ? VariantManager.CorrectPlaatjeDir(path) : path;

			if (PackReader.IsActive)
			{
				var result = PackReader.DirectoryGetFiles(actPath);
				return result;
			}

			return System.IO.Directory.GetFiles(actPath);
		}

		public static string[] GetDirectories(string path)
		{
			if (PackReader.IsActive)
			{
				return PackReader.DirectoryGetDirectories(path);
			}
			return System.IO.Directory.GetDirectories(path);
		}

	}

	public class ObraroFile
	{
		public static bool Exists(string path)
		{
			if (PackReader.IsActive)
			{
				return PackReader.FileExists(path);
			}
			return System.IO.File.Exists(path);
		}

		public static string ReadAllText(string path)
		{
			if (PackReader.IsActive)
			{
				string result = PackReader.FileReadAllText(path);
				return result;
			}
			return System.IO.File.ReadAllText(path);
		}
		public static string ReadAllText(string path, Encoding encoding)
		{
			if (PackReader.IsActive)
			{
				var result = PackReader.FileReadAllText(path, encoding);
				return result;
			}
			return System.IO.File.ReadAllText(path, encoding);
		}
		public static string ReadAllTextInUTF8(string path)
		{
			if (PackReader.IsActive)
			{
				var result = PackReader.FileReadAllTextInUTF8(path);
				return result;
			}
			// Unpacked files are read with Encoding.UTF8 passed explicitly, matching the packed
			// branch's UTF-8 method.
			return System.IO.File.ReadAllText(path, System.Text.Encoding.UTF8);
		}
	}
}
