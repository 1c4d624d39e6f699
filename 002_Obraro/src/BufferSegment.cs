/*
 * Describes one file's slice of a packed data file: where its bytes start, how many there are, its
 * path relative to the packed root, and any error met while reading it. A segment is built from an
 * index XML element when a pack is opened, from a source file read fully into Buffer while
 * packing, or as an error entry when that read throws. The packer writes Buffer into the data
 * file, takes it back with EmptyBuffer, and then saves each segment's position fields with
 * AddToTree. DataPack reads only the position, path and error fields and never touches Buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Obraro
{
    public class BufferSegment
    {
        /// <summary>
        /// These attribute names are shared by the XML constructor and AddToTree, so renaming one
        /// breaks reading index files written with the old name.
        /// </summary>
        public const string ndSegemnt = "Segment";
        public const string attResourceFileName = "ResourceFileName";
        public const string attRelPad = "RelPad";
        public const string attStartIndex = "StartIndex";
        public const string attLengte = "Lengte";
        public const string attErrorTekst = "ErrorTekst";

        public string ResourceFileName { get; private set; }
        public string RelPad { get; private set; }
        /// <summary>
        /// RelDir is the directory part of RelPad. For example, "img\icons\a.png" gives
        /// "img\icons", and a bare "readme.txt" gives an empty string.
        /// </summary>
        public string RelDir { get; private set; }
        public int StartIndex { get; private set; }
        public int Lengte { get; private set; }
        public string ErrorTekst { get; private set; }
        /// <summary>
        /// Buffer is left null by the XML constructor, because the bytes of an opened pack are read
        /// from the data file on demand.
        /// </summary>
        public byte[] Buffer { get; private set; }

        /// <summary>
        /// Missing attributes fall back to an empty string or 0, so a bare Segment element yields a
        /// zero-length entry without an error.
        /// </summary>
        public BufferSegment(XmlNode node)
        {
            ResourceFileName = XmlHelper.GetStringAttribute(node, attResourceFileName, string.Empty);
            RelPad = XmlHelper.GetStringAttribute(node, attRelPad, string.Empty);
            RelDir = Path.GetDirectoryName(RelPad);
            StartIndex = XmlHelper.GetIntAttributeValue(node, attStartIndex, 0);
            Lengte = XmlHelper.GetIntAttributeValue(node, attLengte, 0);
            ErrorTekst = XmlHelper.GetStringAttribute(node, attErrorTekst, string.Empty);
        }

        private BufferSegment(string dataFile, string relPad, int startIndex, int lengte, byte[] buffer)
        {
            ResourceFileName = dataFile;
            RelPad = relPad;
            RelDir = Path.GetDirectoryName(RelPad);
            StartIndex = startIndex;
            Lengte = lengte;
            Buffer = buffer;
            ErrorTekst = string.Empty;
        }

        /// <summary>
        /// An error entry has Lengte 0 and an empty Buffer. It is still registered and saved to the
        /// index, but the packer writes no bytes for it and DataPack refuses to read it.
        /// </summary>
        private BufferSegment(string relPad, int startIndex, string errorTekst)
        {
            ResourceFileName = string.Empty;
            RelPad = relPad;
            RelDir = Path.GetDirectoryName(RelPad);
            StartIndex = startIndex;
            Lengte = 0;
            ErrorTekst = errorTekst;
            Buffer = new byte[0];
        }

        public bool HasError
        {
            get { return !string.IsNullOrEmpty(ErrorTekst); }
        }

        /// <summary>
        /// Hands the file bytes to the caller and keeps only an empty array, so a segment held in
        /// the packer's list no longer references the file content after it is written.
        /// </summary>
        public byte[] EmptyBuffer()
        {
            byte[] lResult = Buffer;
            Buffer = new byte[0];
            return lResult;
        }

        /// <summary>
        /// Only the position and path fields are saved; Buffer is never written to the index. A
        /// null parent is silently ignored.
        /// </summary>
        public void AddToTree(XmlNode parent)
        {
            if (parent != null)
            {
                XmlElement lNode = parent.OwnerDocument.CreateElement(ndSegemnt);
                lNode.SetAttribute(attResourceFileName, ResourceFileName);
                lNode.SetAttribute(attRelPad, RelPad);
                lNode.SetAttribute(attStartIndex, StartIndex.ToString());
                lNode.SetAttribute(attLengte, Lengte.ToString());
                lNode.SetAttribute(attErrorTekst, ErrorTekst);
                parent.AppendChild(lNode);
            }
        }

        public static List<BufferSegment> ReadList(XmlNode parentNode)
        {
            return XmlHelper.CreateDefLijst<BufferSegment>(parentNode, ndSegemnt);
        }

        /// <summary>
        /// Never returns null. Any exception while opening or reading the file, a missing file
        /// included, becomes an error segment that carries the exception message.
        /// </summary>
        public static BufferSegment CreateFromFile(string fullPad, string resourceFileName, string relPad, int startIndex)
        {
            BufferSegment lResult = null;
            try
            {
                using (FileStream inputStream = new FileStream(fullPad, FileMode.Open, FileAccess.Read))
                {
                    // The whole file is read in one buffer. For example, a 1200-byte file gives
                    // Lengte 1200 at the startIndex passed in, which the packer sets to the data
                    // file's current length.
                    int lLengte = (int)inputStream.Length;
                    byte[] lNuBuffer = new byte[lLengte];
                    Lib.IO.VulBuffer(inputStream, lNuBuffer, lLengte);
                    inputStream.Close();
                    lResult = new BufferSegment(resourceFileName, relPad, startIndex, lLengte, lNuBuffer);
                }
            }
            catch (Exception exc)
            {
                lResult = new BufferSegment(relPad, startIndex, exc.Message);
            }
            return lResult;
        }
    }
}
