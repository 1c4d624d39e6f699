/*
 * Gives read access to files packed into one data file, described by an XML index of segments, and
 * falls back to the real file system for paths the index does not cover. Create loads the index
 * found in the base directory into Segmenten. Lookups turn a full path into a path relative to
 * BaseDirPad with GetRelPad and match it against a segment's RelPad or RelDir. Reads open the data
 * file, seek to the segment's StartIndex and fill Lengte bytes. The byte-returning methods signal
 * failure by returning the shared cEmptyBuffer instance, which callers test by reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Obraro
{
    public class DataPack : IWisbaar
    {
        public string BaseDirPad { get; private set; }
        public string DataFileName { get; private set; }
        public string IndexFileName { get; private set; }
        /// <summary>
        /// Lookups scan this list with FirstOrDefault, so when two entries share a RelPad the
        /// earlier one wins.
        /// </summary>
        public List<BufferSegment> Segmenten;
        /// <summary>
        /// Used as a failure marker and compared by reference. A segment whose Lengte is 0 read
        /// successfully yields a new zero-length array, which does not count as a failure.
        /// </summary>
        private byte[] cEmptyBuffer = new byte[0];

        public DataPack(List<BufferSegment> segmenten, string baseDirPad, string dataFileName, string indexFileName)
        {
            BaseDirPad = baseDirPad;
            DataFileName = dataFileName;
            IndexFileName = indexFileName;
            Segmenten = segmenten;
        }

        public void Vernietig()
        {
            Wisser.RuimopLijst(Segmenten);
        }

        public bool Bestaat
        {
            get { return File.Exists(DataFilePad) && File.Exists(IndexFilePad); }
        }

        public string DataFilePad
        {
            get { return Path.Combine(BaseDirPad, DataFileName); }
        }

        public string IndexFilePad
        {
            get { return Path.Combine(BaseDirPad, IndexFileName); }
        }

        /// <summary>
        /// Returns null unless the directory, the index file and the data file all exist and the
        /// index loads. The data file's content is not checked here.
        /// </summary>
        public static DataPack Create(string baseDirPad, string dataFileName, string indexFileName)
        {
            DataPack lResult = null;
            string lDataFilePad = Path.Combine(baseDirPad, dataFileName);
            string lIndexfilePad = Path.Combine(baseDirPad, indexFileName);

            if (Directory.Exists(baseDirPad))
            {
                if (File.Exists(lIndexfilePad))
                {
                    if (File.Exists(lDataFilePad))
                    {
                        List<BufferSegment> lSegmenten = LeesIndexFile(lIndexfilePad);
                        if (lSegmenten != null)
                        {
                            lResult = new DataPack(lSegmenten, baseDirPad, dataFileName, indexFileName);
                        }
                    }
                }
            }

            return lResult;
        }

        /// <summary>
        /// Returns null when the file is missing or when loading or parsing it throws. Otherwise it
        /// returns a new list holding whatever ReadList finds under the root element.
        /// </summary>
        public static List<BufferSegment> LeesIndexFile(string indexFilePad)
        {
            List<BufferSegment> lResult = null;

            if (File.Exists(indexFilePad))
            {
                try
                {
                    XmlDocument lXmlDoc = new XmlDocument();
                    lXmlDoc.Load(indexFilePad);
                    if (lXmlDoc.DocumentElement != null)
                    {
                        lResult = new List<BufferSegment>();
                        List<BufferSegment> lSegmenten = BufferSegment.ReadList(lXmlDoc.DocumentElement);
                        lResult.AddRange(lSegmenten);
                    }
                }
                catch
                {
                    lResult = null;
                }
            }

            return lResult;
        }

        /// <summary>
        /// Extracts a packed file to its own full path, and only when nothing exists there yet. The
        /// path is mapped to a segment through GetSegmentFromPad, so a file directly in BaseDirPad
        /// is never found.
        /// </summary>
        public bool TryUnpack(string pad)
        {
            bool lResult = false;
            if (!string.IsNullOrEmpty(pad))
            {
                if (!File.Exists(pad))
                {
                    BufferSegment lSegment = GetSegmentFromPad(pad);
                    if (lSegment != null)
                    {
                        byte[] lBuffer = LeesBuffer(lSegment);
                        // A reference check against the marker: only an unknown segment, an error
                        // segment or a missing data file stops the write.
                        if (lBuffer != cEmptyBuffer)
                        {
                            lResult = WriteBuffer(lBuffer, lSegment, pad);
                        }
                    }
                }
            }
            return lResult;
        }

        public bool TryUnpack(string relPad, string targetPad)
        {
            return TryUnpack(relPad, targetPad, false);
        }

        /// <summary>
        /// Looks the segment up by relative path and writes it to any target path. An existing
        /// target is replaced only when overWrite is true.
        /// </summary>
        public bool TryUnpack(string relPad, string targetPad, bool overWrite)
        {
            bool lResult = false;
            if (!string.IsNullOrEmpty(relPad) && !string.IsNullOrEmpty(targetPad))
            {
                if ((!File.Exists(targetPad)) || overWrite)
                {
                    BufferSegment lSegment = GetSegmentFromRelPad(relPad);
                    if (lSegment != null)
                    {
                        byte[] lBuffer = LeesBuffer(lSegment);
                        if (lBuffer != cEmptyBuffer)
                        {
                            lResult = WriteBuffer(lBuffer, lSegment, targetPad);
                        }
                    }
                }
            }
            return lResult;
        }

        /// <summary>
        /// Returns null when the segment is not found or cannot be read, unlike the FileReadAllText
        /// methods, which return an empty string in that case.
        /// </summary>
        public string GetTekstFromRelPad(string relPad)
        {
            string lResult = null;
            BufferSegment lSegement = GetSegmentFromRelPad(relPad);
            byte[] lBuffer = LeesBuffer(lSegement);
            if (lBuffer != cEmptyBuffer)
            {
                using (var lMem = new MemoryStream(lBuffer))
                {
                    lResult = Encoding.UTF8.GetString(lMem.ToArray());
                    lResult = Lib.RemoveBomUTF8(lResult);
                }
            }
            return lResult;
        }

        /// <summary>
        /// Creates the target's parent directory when needed and writes exactly segment.Lengte
        /// bytes. Any exception, an unwritable path for example, gives false instead of
        /// propagating.
        /// </summary>
        private bool WriteBuffer(byte[] buffer, BufferSegment segment, string pad)
        {
            bool lResult = false;
            try
            {
                string lDirectoryName = Path.GetDirectoryName(pad);

                if (!string.IsNullOrEmpty(lDirectoryName))
                {
                    if (!Directory.Exists(lDirectoryName))
                    {
                        Directory.CreateDirectory(lDirectoryName);
                    }
                }
                using (FileStream outputStream = new FileStream(pad, FileMode.Create, FileAccess.Write))
                {
                    outputStream.Write(buffer, 0, segment.Lengte);
                    outputStream.Close();
                }
                lResult = true;
            }
            catch
            {
                lResult = false;
            }

            return lResult;
        }

        /// <summary>
        /// Only full paths under BaseDirPad that contain a subdirectory part resolve. Everything
        /// else gives null.
        /// </summary>
        public BufferSegment GetSegmentFromPad(string pad)
        {
            BufferSegment lResult = null;
            if (!string.IsNullOrEmpty(pad))
            {
                string lRelPad = GetRelPad(pad, true);
                lResult = GetSegmentFromRelPad(lRelPad);
            }
            return lResult;
        }

        public BufferSegment GetSegmentFromRelPad(string relPad)
        {
            BufferSegment lResult = null;
            if (!string.IsNullOrEmpty(relPad))
            {
                lResult = Segmenten.FirstOrDefault(x => Lib.IsGelijk(relPad, x.RelPad));
            }
            return lResult;
        }

        /// <summary>
        /// Uses the packed bytes when a usable segment exists. When the path has no segment or its
        /// segment holds an error, it reads the file from disk instead, so files copied loose
        /// beside the pack are still served.
        /// </summary>
        public byte[] GetBufferFromPad(string pad)
        {
            byte[] lResult = cEmptyBuffer;
            BufferSegment lSegment = GetSegmentFromPad(pad);
            if (lSegment == null)
            {
                lResult = LeesBuffer(pad);
            }
            else if (lSegment.HasError)
            {
                lResult = LeesBuffer(pad);
            }
            else
            {
                lResult = LeesBuffer(lSegment);
            }
            return lResult;
        }

        /// <summary>
        /// Opens the data file once per call and returns the marker when the segment is null, holds
        /// an error, or the data file is gone.
        /// </summary>
        public byte[] LeesBuffer(BufferSegment segment)
        {
            byte[] lResult = cEmptyBuffer;
            if (segment != null)
            {
                if (!segment.HasError)
                {
                    if (File.Exists(DataFilePad))
                    {
                        using (FileStream inputStream = new FileStream(DataFilePad, FileMode.Open, FileAccess.Read))
                        {
                            lResult = DoLeesBuffer(segment, inputStream);
                        }
                    }
                }
            }
            return lResult;
        }

        /// <summary>
        /// Reads a whole file from disk. A missing path or any read exception returns the marker.
        /// </summary>
        public byte[] LeesBuffer(string pad)
        {
            byte[] lResult = cEmptyBuffer;
            if (!string.IsNullOrEmpty(pad))
            {
                if (File.Exists(pad))
                {
                    try
                    {
                        using (FileStream inputStream = new FileStream(pad, FileMode.Open, FileAccess.Read))
                        {
                            int lLengte = (int)inputStream.Length;
                            byte[] lNuBuffer = new byte[lLengte];
                            Lib.IO.VulBuffer(inputStream, lNuBuffer, lLengte);
                            inputStream.Close();
                            lResult = lNuBuffer;
                        }
                    }
                    catch
                    {
                        lResult = cEmptyBuffer;
                    }
                }
            }
            return lResult;
        }

        /// <summary>
        /// Same as the public segment overload, but reads from the given file instead of
        /// DataFilePad and without checking the segment's error state.
        /// </summary>
        private byte[] LeesBuffer(BufferSegment segment, string resourcesFilePad)
        {
            byte[] lResult = cEmptyBuffer;
            if (segment != null)
            {
                using (FileStream inputStream = new FileStream(resourcesFilePad, FileMode.Open, FileAccess.Read))
                {
                    lResult = DoLeesBuffer(segment, inputStream);
                }
            }
            return lResult;
        }

        /// <summary>
        /// Seeks to StartIndex and fills exactly Lengte bytes. For example, StartIndex 100 and
        /// Lengte 50 return bytes 100 to 149 of the data file. With a null stream the result is a
        /// zero-filled array of Lengte bytes.
        /// </summary>
        private byte[] DoLeesBuffer(BufferSegment segment, FileStream inputStream)
        {
            byte[] lResult = new byte[segment.Lengte];
            if (inputStream != null)
            {
                int startIndex = segment.StartIndex;
                inputStream.Seek(startIndex, SeekOrigin.Begin);
                Lib.IO.VulBuffer(inputStream, lResult, segment.Lengte);
            }
            return lResult;
        }

        /// <summary>
        /// Strips BaseDirPad and one leading backslash. For example, base "C:\res" with
        /// "C:\res\img\a.png" gives "img\a.png". A path outside the base gives null.
        /// </summary>
        public string GetRelPad(string pad, bool isFile)
        {
            string lResult = null;

            if (!string.IsNullOrEmpty(pad))
            {
                string lPad = Lib.IO.DotDotCorrectie(pad);
                if (Lib.BegintMet(lPad, BaseDirPad))
                {
                    lResult = lPad.Substring(BaseDirPad.Length);
                    if (lResult.Length > 0)
                    {
                        if (lResult[0] == '\\')
                        {
                            lResult = lResult.Substring(1);
                        }
                    }

                    // For file lookups the relative path must contain a backslash. "C:\res\a.png"
                    // gives "a.png", which becomes null, so files directly in the base directory
                    // are looked up on disk.
                    if (isFile)
                    {
                        if (lResult != null)
                        {
                            if (!lResult.Contains("\\"))
                            {
                                lResult = null;
                            }
                        }
                    }
                }
            }
            return lResult;
        }

        private string GetVolledigPad(string relPad)
        {
            string lResult = null;

            if (!string.IsNullOrEmpty(relPad))
            {
                lResult = Path.Combine(BaseDirPad, relPad);
            }

            return lResult;
        }

        /// <summary>
        /// Decodes as ASCII, so any byte above 127 becomes a replacement character. An unreadable
        /// path gives an empty string.
        /// </summary>
        public string FileReadAllText(string path)
        {
            string lResult = string.Empty;
            byte[] lBuffer = GetBufferFromPad(path);

            if (lBuffer != cEmptyBuffer)
            {
                using (MemoryStream lStream = new MemoryStream(lBuffer))
                {
                    lResult = Encoding.ASCII.GetString(lStream.ToArray());
                }
            }

            return lResult;
        }

        /// <summary>
        /// Decodes with the caller's encoding and then strips a UTF-8 byte order mark with
        /// Lib.RemoveBomUTF8, whatever encoding was passed.
        /// </summary>
        public string FileReadAllText(string path, Encoding encoding)
        {
            string lResult = string.Empty;
            byte[] lBuffer = GetBufferFromPad(path);

            if (lBuffer != cEmptyBuffer)
            {
                using (MemoryStream lStream = new MemoryStream(lBuffer))
                {
                    lResult = encoding.GetString(lStream.ToArray());
                    lResult = Lib.RemoveBomUTF8(lResult);
                }
            }

            return lResult;
        }

        /// <summary>
        /// StreamReader detects and drops a byte order mark by default, so no separate BOM removal
        /// is needed here.
        /// </summary>
        public string FileReadAllTextInUTF8(string path)
        {
            string lResult = string.Empty;
            byte[] lBuffer = GetBufferFromPad(path);

            if (lBuffer != cEmptyBuffer)
            {
                using (MemoryStream lStream = new MemoryStream(lBuffer))
                {
                    using (StreamReader lReader = new StreamReader(lStream, Encoding.UTF8))
                    {
                        lResult = lReader.ReadToEnd();
                    }
                }
            }

            return lResult;
        }

        public bool FileExists(string volledigPad)
        {
            return FileExists(volledigPad, false);
        }

        /// <summary>
        /// A relative path, or an absolute one that maps into a subdirectory, is checked against
        /// the index only. An absolute path that does not map is checked on disk. A relative path
        /// with no value gives false.
        /// </summary>
        public bool FileExists(string pad, bool padIsRelatief)
        {
            bool lResult = false;

            if (!string.IsNullOrEmpty(pad))
            {
                string relPad = padIsRelatief ? pad : GetRelPad(pad, true);

                if (!string.IsNullOrEmpty(relPad))
                {
                    lResult = Segmenten.FirstOrDefault(x => Lib.IsGelijk(relPad, x.RelPad)) != null;
                }
                else if (padIsRelatief)
                {
                    lResult = false;
                }
                else
                {
                    lResult = File.Exists(pad);
                }
            }
            return lResult;
        }

        /// <summary>
        /// Looks for the same file in the other image format: .jpg or .jpeg gives .png, and .png
        /// tries .jpg before .jpeg. Returns an empty string when no alternative exists.
        /// Path.ChangeExtension adds the dot itself, so "jpg" and ".jpg" behave alike.
        /// </summary>
        public string GetPadAlternatiefFormaat(string pad, bool padIsRelatief)
        {
            string lResult = string.Empty;
            if (!string.IsNullOrEmpty(pad))
            {
                string lExt = Path.GetExtension(pad).ToLower();
                if (lExt == ".jpg" || lExt == ".jpeg")
                {
                    pad = Path.ChangeExtension(pad, ".png");
                    if (FileExists(pad, padIsRelatief))
                    {
                        lResult = pad;
                    }
                }
                else if (lExt == ".png")
                {
                    string lPadJPG = Path.ChangeExtension(pad, "jpg");
                    string lPadJPEG = Path.ChangeExtension(pad, "jpeg");
                    if (FileExists(lPadJPG, padIsRelatief))
                    {
                        lResult = lPadJPG;
                    }
                    else if (FileExists(lPadJPEG, padIsRelatief))
                    {
                        lResult = lPadJPEG;
                    }
                }
            }
            return lResult;
        }

        /// <summary>
        /// Uses GetRelPad with isFile false, so "C:\res\img" maps to "img". A directory counts as
        /// packed only when some segment lies directly in it; one that holds only subdirectories
        /// gives false.
        /// </summary>
        public bool DirectoryExists(string path)
        {
            bool lResult = false;

            if (!string.IsNullOrEmpty(path))
            {
                string lDir = GetRelPad(path, false);
                if (lDir != null)
                {
                    lResult = Segmenten.FirstOrDefault(x => Lib.IsGelijk(lDir, x.RelDir)) != null;
                }
                else
                {
                    lResult = Directory.Exists(path);
                }
            }

            return lResult;
        }

        /// <summary>
        /// Unlike the one-argument overload, an absolute path is mapped with isFile true.
        /// "C:\res\img" therefore maps to null and is checked on disk, while "C:\res\img\sub" maps
        /// to "img\sub".
        /// </summary>
        public bool DirectoryExists(string path, bool padIsRelatief)
        {
            bool lResult = false;

            if (!string.IsNullOrEmpty(path))
            {
                string lDir = padIsRelatief ? path : GetRelPad(path, true);
                if (lDir != null)
                {
                    lResult = Segmenten.FirstOrDefault(x => Lib.IsGelijk(lDir, x.RelDir)) != null;
                }
                else if (padIsRelatief)
                {
                    lResult = false;
                }
                else
                {
                    lResult = Directory.Exists(path);
                }
            }

            return lResult;
        }

        /// <summary>
        /// The path is lowercased before mapping and before any disk lookup. Packed results are
        /// rebuilt as full paths under BaseDirPad from each segment's RelPad.
        /// </summary>
        public string[] DirectoryGetFiles(string path)
        {
            string[] lResult;
            if (!string.IsNullOrEmpty(path))
            {
                string lPath = path.ToLower();
                string lDir = GetRelPad(lPath, false);
                if (lDir != null)
                {
                    lResult = Segmenten.Where(x => Lib.IsGelijk(x.RelDir, lDir)).Select(y => GetVolledigPad(y.RelPad)).ToArray();
                }
                else
                {
                    lResult = Directory.GetFiles(lPath);
                }
            }
            else
            {
                lResult = new string[0];
            }
            return lResult;
        }

        public string[] DirectoryGetFiles(string path, bool padIsRelatief)
        {
            string[] lResult;
            if (!string.IsNullOrEmpty(path))
            {
                string lPath = path.ToLower();
                // The relative form is used exactly as given, without lowercasing. Only the
                // absolute form is lowercased and mapped.
                string lDir = padIsRelatief ? path : GetRelPad(lPath, false);
                if (lDir != null)
                {
                    lResult = Segmenten.Where(x => Lib.IsGelijk(x.RelDir, lDir)).Select(y => GetVolledigPad(y.RelPad)).ToArray();
                }
                else if (padIsRelatief)
                {
                    lResult = new string[0];
                }
                else
                {
                    lResult = Directory.GetFiles(lPath);
                }
            }
            else
            {
                lResult = new string[0];
            }
            return lResult;
        }

        /// <summary>
        /// Each segment contributes the first part of its RelDir; empty values, from files directly
        /// in the base directory, are dropped, and duplicates are removed.
        /// </summary>
        public string[] GetRootDirectories()
        {
            return Segmenten.Select(x => GetRootDir(x.RelDir)).Where(p => !string.IsNullOrEmpty(p)).Distinct().ToArray();
        }

        /// <summary>
        /// Walks up with GetDirectoryName until the parent is empty. For example, "img\icons" goes
        /// to "img", whose parent is "", so "img" is returned.
        /// </summary>
        private string GetRootDir(string relPad)
        {
            string lResult = relPad;

            if (!string.IsNullOrEmpty(relPad))
            {
                while (Path.GetDirectoryName(lResult) != string.Empty)
                {
                    lResult = Path.GetDirectoryName(lResult);
                }
            }

            return lResult;
        }

        /// <summary>
        /// Returns one full path per segment whose RelDir's parent equals the mapped directory.
        /// Entries are not de-duplicated, so a child directory that holds three packed files
        /// appears three times.
        /// </summary>
        public string[] DirectoryGetDirectories(string path)
        {
            string[] lResult;
            if (!string.IsNullOrEmpty(path))
            {
                string lDir = GetRelPad(path, false);
                if (lDir != null)
                {
                    lResult = Segmenten.Where(x => !string.IsNullOrEmpty(x.RelDir) && Lib.IsGelijk(Path.GetDirectoryName(x.RelDir), lDir)).Select(y => GetVolledigPad(y.RelDir)).ToArray();
                }
                else
                {
                    lResult = Directory.GetDirectories(path);
                }
            }
            else
            {
                lResult = new string[0];
            }
            return lResult;
        }
    }
}
