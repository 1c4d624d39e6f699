using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using System.Xml;
using System.Linq;

namespace Obraro
{
  /// <summary>
  /// Serves game files either from the loose data directory or, when active, from segments of one
  /// packed resources file described by an index XML; all state is static and shared.
  /// </summary>
  public static class PackReader
  {
    #region Public Interface - Properties
    public static bool IsActive { get; private set; }

    public static void SetActive(bool value)
    {
      // Keeps the current base directory, so only the active flag and, when true, the index and
      // open stream are refreshed.
      SetActive(value, _baseDirPad);
    }
    #endregion

    #region Public Constants
    public const string cResourcesFileName = "resources.dat";
    public const string cIndexFileName = "index.xml";
    #endregion

    #region Public Interface - Methods

    public static bool IsIngepakt(string resourcesPad)
    {
      string fileName = resourcesPad;
      fileName = Path.Combine(fileName, cResourcesFileName);
      return File.Exists(fileName);
    }

    /// <summary>
    /// Als we .resources file vinden, dan zetten we Active en dan gaan we gebruik van genummerde
    /// files in resources,
    /// </summary>
    /// <param name="value"></param>
    public static void InitBaseDir(string value)
    {
      _baseDirPad = value;
      // Packed mode is chosen only by the presence of the resources file; the index file is not
      // checked here.
      var resourcesFileExists = File.Exists(ResourcesFilePad);
      SetActive(resourcesFileExists);
    }


    public static void SetActive(bool value, string resourcesDirPad)
    {
      IsActive = value;
      _baseDirPad = resourcesDirPad;
      if (value)
      {
        // The index is read before the stream is opened, so a missing index gives an empty segment
        // list while the resources file still opens.
        _segmenten = LeesIndexFile(IndexFilePad);

        //Openen van de inputstream de eerste keer, en laten open staan we gaan toch meerdere bestanden lezen
        _inputStream = new FileStream(ResourcesFilePad, FileMode.Open, FileAccess.Read);
      }
    }
    #endregion

    private static byte[] cEmptyBuffer = new byte[0];

    private static string _baseDirPad = StartupPars.DataDir;
    private static List<BufferSegment> _segmenten = new List<BufferSegment>();
    private static FileStream _inputStream = null;

    #region Functions
    /// <summary>
    /// Pad naar de index.xml file
    /// </summary>
    public static string IndexFilePad
    {
      get { return Path.Combine(_baseDirPad, cIndexFileName); }
    }
    /// <summary>
    /// Pad naar de resources file.
    /// </summary>
    public static string ResourcesFilePad
    {
      get { return Path.Combine(_baseDirPad, cResourcesFileName); }
    }
    #endregion

    #region Public Clientcode Interface
    /// <summary>
    /// Vindt een BufferSegment die correspondeert met het gevraagde segment. 
    /// </summary>
    /// <param name="pad">De lijst met locaties</param>
    /// <returns>null als het onmogelijk is om de file te vinden</returns>
    public static BufferSegment GetSegmentFromPad(string pad)
    {
      BufferSegment retVal = null;
      if (!string.IsNullOrEmpty(pad))
      {
        var relPad = GetRelPad(pad, true);
        if (!string.IsNullOrEmpty(relPad))
        {
          // Only the first segment with a matching relative path is used if the index holds
          // duplicates.
          retVal = _segmenten.FirstOrDefault(x => Lib.IsGelijk(relPad, x.RelPad));
        }
      }
      return retVal;
    }

    /// <summary>
    /// Haalt de buffer met de gevraagde bytes uit de IndexFile. 
    /// </summary>
    /// <param name="pad">Het gevraagde pad</param>
    /// <returns>Een byte-array van lengte 0 als het niet gelukt is om het bestand te lezen.</returns>
    public static byte[] GetBufferFromPad(string pad)
    {
      // The shared empty buffer is returned on every failure path, so callers detect failure by
      // reference equality rather than by length.
      byte[] buffer = cEmptyBuffer;
      var segment = GetSegmentFromPad(pad);
      if (segment == null)
      {
        // A path that is not in the index falls back to reading the loose file from disk.
        buffer = LeesBuffer(pad);
      }
      else
      {
        //Dit als het niet gelukt is om indexfile te lezen, maar wel een pad is gegeven.
        if (segment.HasError)
        {
          buffer = LeesBuffer(pad); //Fallback naar filesystem
        }
        else
        {
          buffer = LeesBuffer(segment);
        }
      }
      return buffer;
    }

    /// <summary>
    /// Een functie die een buffer teruggeeft op basis van het gegeven BufferSegment en de open InputStream
    /// </summary>
    /// <param name="segment">Het gevraagde segment</param>
    /// <returns>Een buffer met een inhoud zoals opgegeven door het segment</returns>
    public static byte[] LeesBuffer(BufferSegment segment)
    {
      byte[] buffer = cEmptyBuffer;
      if (segment == null)
        return buffer;

      if (segment.HasError)
      {
        return buffer;
      }

      if (_inputStream != null)
      {
        buffer = DoLeesBuffer(segment, _inputStream);
      }
      else
      {
        // Without the shared stream the resources file is opened and closed for this one read.
        if (File.Exists(ResourcesFilePad))
        {
          using (FileStream inputStream = new FileStream(ResourcesFilePad, FileMode.Open, FileAccess.Read))
          {
            buffer = DoLeesBuffer(segment, inputStream);
          }
        }
      }
      return buffer;
    }

    /// <summary>
    /// De functie die feitelijk de buffer leest uit een bestand . 
    /// </summary>
    /// <param name="pad">pad naar bestand.</param>
    /// <returns>inhoud van het bestand. Bij een foute pad een lege buffer</returns>
    public static byte[] LeesBuffer(string pad)
    {
      byte[] buffer = cEmptyBuffer;

      if (string.IsNullOrEmpty(pad))
        return buffer;

      if (!File.Exists(pad))
        return buffer;

      try
      {
        using (FileStream inputStream = new FileStream(pad, FileMode.Open, FileAccess.Read))
        {
          // The cast truncates lengths beyond int range, so only files under 2 GB are read whole.
          int lengthInt = (int)inputStream.Length;     // Lengte als int
          byte[] bufferout = new byte[lengthInt]; // De buffer
          Lib.IO.VulBuffer(inputStream, bufferout, lengthInt);
          inputStream.Close();
          buffer = bufferout;
        }
      }
      catch
      {
        buffer = cEmptyBuffer;
      }
      return buffer;
    }
    /// <summary>
    /// Een functie die een buffer teruggeeft op basis van het gegeven BufferSegment en de te openen file
    /// </summary>
    /// <param name="segment">Het gevraagde segment</param>
    /// <param name="resourcesFilePad">De te openen file. Dit mogen geen delta's zijn</param>
    /// <returns></returns>
    public static byte[] LeesBuffer(BufferSegment segment, string resourcesFilePad)
    {
      byte[] buffer = cEmptyBuffer;

      if (segment != null)
      {
        using (FileStream inputStream = new FileStream(resourcesFilePad, FileMode.Open, FileAccess.Read))
        {
          buffer = DoLeesBuffer(segment, inputStream);
        }
      }
      return buffer;
    }

    public static byte[] DoLeesBuffer(BufferSegment segment, FileStream inputStream)
    {
      // The buffer always has the segment length, even when no stream is given, so a null stream
      // yields zeros rather than the empty buffer.
      byte[] buffer = new byte[segment.Lengte];
      if (inputStream != null)
      {
        var bufferPos = segment.StartIndex;            //De start van de te lezen bufferpos
        // Seeking on the shared stream moves its position, so reads through it must not overlap.
        inputStream.Seek(bufferPos, SeekOrigin.Begin); //Naar beginpositie springen.
        Lib.IO.VulBuffer(inputStream, buffer, segment.Lengte);   //Bufferdata lezen
      }

      return buffer;
    }

    /// <summary>
    /// Leest de index ZONDER enig controle.
    /// </summary>
    /// <param name="indexFilePad"></param>
    /// <returns>Lege lijst als file niet gevonden wordt of iets dergelijks.</returns>
    public static List<BufferSegment> LeesIndexFile(string indexFilePad)
    {
      var retVal = new List<BufferSegment>();
      if (File.Exists(indexFilePad))
      {
        var index = new XmlDocument();
        // A malformed index throws here; nothing in this method catches it.
        index.Load(indexFilePad);
        if (index.DocumentElement != null)
        {
          var itemList = BufferSegment.ReadList(index.DocumentElement);
          retVal.AddRange(itemList);
        }
      }

      return retVal;
    }


    /// <summary>
    /// Vertaalt het gevraagde pad naar het pad zoals dat in de index-file is opgenomen.
    /// </summary>
    /// <param name="pad">Het gevraagde pad</param>
    /// <returns></returns>
    private static string GetRelPad(string pad, bool isFile)
    {
      string retVal = null;
      if (!string.IsNullOrEmpty(pad))
      {
        var corrPad = Lib.IO.DotDotCorrectie(pad);
        // The prefix test ignores case, e.g. base "C:\Data" with "c:\data\img\a.png" gives
        // "img\a.png" after the leading backslash is dropped.
        if (corrPad.ToUpper().StartsWith(_baseDirPad.ToUpper()))
        {
          retVal = corrPad.Substring(_baseDirPad.Length);
        }
        if (retVal != null && retVal.Length > 0 && retVal[0] == '\\')
          retVal = retVal.Substring(1);

        if (isFile)
        {
          // A file must sit in a subdirectory of the base; "a.png" directly under the base is not
          // looked up in the index and is treated as a loose file.
          if (retVal != null && !retVal.Contains("\\"))
            retVal = null;
        }
      }

      return retVal;
    }

    private static string GetVolledigPad(string relPad)
    {
      string retVal = null;

      if (!string.IsNullOrEmpty(relPad))
        retVal = Path.Combine(_baseDirPad, relPad);

      return retVal;
    }
    #endregion

    #region Substitutes for some File-functions. Note some parameters (i.e. FileMode, append etc.) are not supported.

    public static string FileReadAllText(string path)
    {
      var retVal = string.Empty;

      byte[] buffer = GetBufferFromPad(path);
      // An empty buffer read from an existing zero-length file is a different instance, so it
      // still decodes to an empty string.
      if (!ReferenceEquals(buffer, cEmptyBuffer))
      {
        using (var stream = new MemoryStream(buffer))
        {
          // ASCII decoding turns every byte above 127 into '?'; use the encoding overloads for
          // other text.
          retVal = Encoding.ASCII.GetString(stream.ToArray());
        }
      }
      return retVal;
    }

    public static string FileReadAllText(string path, Encoding encoding)
    {
      var retVal = string.Empty;

      byte[] buffer = GetBufferFromPad(path);
      if (!ReferenceEquals(buffer, cEmptyBuffer))
      {
        using (var stream = new MemoryStream(buffer))
        {
          retVal = encoding.GetString(stream.ToArray());
        }
      }
      return retVal;
    }

    public static string FileReadAllTextInUTF8(string path)
    {
      var retVal = string.Empty;

      byte[] buffer = GetBufferFromPad(path);
      if (!ReferenceEquals(buffer, cEmptyBuffer))
      {
        using (var stream = new MemoryStream(buffer))
        {
          // StreamReader honours a byte order mark, so a UTF-16 file with a BOM is still read
          // correctly.
          using (var reader = new StreamReader(stream, Encoding.UTF8))
          {
            retVal = reader.ReadToEnd();
          }
        }
      }
      return retVal;
    }

    public static bool FileExists(string path)
    {
      var retval = false;
      if (!string.IsNullOrEmpty(path))
      {
        var relPad = GetRelPad(path, true);
        if (relPad != null)
        {
          // A path under the base is judged only by the index, never by the disk, so loose files
          // there are not found.
          retval = _segmenten.FirstOrDefault(x => Lib.IsGelijk(relPad, x.RelPad)) != null;
        }
        else
        {
          retval = File.Exists(path);
        }
      }
      return retval;
    }

    public static bool DirectoryExists(string path)
    {
      var retval = false;
      if (!string.IsNullOrEmpty(path))
      {
        var relDir = GetRelPad(path, false);
        if (relDir != null)
        {
          retval = _segmenten.FirstOrDefault(x => Lib.IsGelijk(relDir, x.RelDir)) != null;
        }
        else
        {
          retval = Directory.Exists(path);
        }
      }
      return retval;
    }

    public static string[] DirectoryGetFiles(string path)
    {
      string[] retval;
      if (!string.IsNullOrEmpty(path))
      {
        // The path is lowered before lookup, so on a loose directory the returned file names are
        // lowercase as well.
        var tmpPath = path.ToLower();
        var relDir = GetRelPad(tmpPath, false);
        if (relDir != null)
        {
          retval = _segmenten.Where(x => Lib.IsGelijk(x.RelDir, relDir)).Select(y => GetVolledigPad(y.RelPad)).ToArray();
        }
        else
        {
          retval = Directory.GetFiles(tmpPath);
        }
      }
      else
      {
        retval = new string[0];
      }

      return retval;
    }

    public static string[] DirectoryGetDirectories(string path)
    {
      string[] retval;
      if (!string.IsNullOrEmpty(path))
      {
        var relDir = GetRelPad(path, false);
        if (relDir != null)
        {
          // Each file segment under a subdirectory yields that subdirectory again, so the result
          // can contain duplicates.
          retval = _segmenten.Where(x => Lib.IsGelijk(Path.GetDirectoryName(x.RelDir), relDir)).Select(y => GetVolledigPad(y.RelDir)).ToArray();
        }
        else
        {
          retval = Directory.GetDirectories(path);
        }
      }
      else
      {
        retval = new string[0];
      }

      return retval;
    }

    public static bool TryUnpack(string pad)
    {
      var retval = false;
      if (!string.IsNullOrEmpty(pad))
      {
        // Only extracts when no file exists yet at the path, so existing files are never
        // overwritten.
        if (!File.Exists(pad))
        {
          //Staan we hier, dan hebben we een ingepakt pad
          var segment = GetSegmentFromPad(pad);
          if (segment != null)
          {
            //Gelukt
            var buffer = LeesBuffer(segment);
            if (!ReferenceEquals(buffer, cEmptyBuffer))
            {
              retval = WriteBuffer(buffer, segment, pad);
            }
          }
        }
      }
      return retval;
    }

    private static bool WriteBuffer(byte[] buffer, BufferSegment segment, string pad)
    {
      var retVal = false;

      try
      {
        var directoryName = Path.GetDirectoryName(pad);
        if (!string.IsNullOrEmpty(directoryName))
        {
          if (!Directory.Exists(directoryName))
          {
            Directory.CreateDirectory(directoryName);
          }
        }
        // OpenOrCreate does not truncate, so a longer existing file would keep its tail; here the
        // file never exists beforehand.
        using (var outputStream = new FileStream(pad, FileMode.OpenOrCreate, FileAccess.Write))
        {
          outputStream.Write(buffer, 0, segment.Lengte);
          outputStream.Close();
        }
        retVal = true;
      }
      catch
      {
        retVal = false;
      }
      return retVal;
    }

    #endregion
  }
}
