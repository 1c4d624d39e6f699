/*
 * Describes one file's slice of a packed resource file: its relative path, its byte offset and
 * length inside the pack, and an error text when reading it failed. A segment is made either from
 * a file on disk by CreateFromFile, which also loads the file's bytes into Buffer, or from a
 * Segment XML element. AddToTree writes the same five attributes back out, so an index written by
 * the packer can be turned back into segments by the XML constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Obraro
{
    public class BufferSegment
    {
        public const string ndSegemnt = "Segment";
        public const string attResourceFileName = "ResourceFileName";
        public const string attRelPad = "RelPad";
        public const string attStartIndex = "StartIndex";
        public const string attLengte = "Lengte";
        public const string attErrorTekst = "ErrorTekst";

        public string ResourceFileName { get; private set; }
        public string RelPad { get; private set; }
        public string RelDir { get; private set; }
        public int StartIndex { get; private set; }
        public int Lengte { get; private set; }
        public string ErrorTekst { get; private set; }

        public byte[] Buffer {get; private set;}

        /// <summary>
        /// Any missing attribute falls back to an empty string or 0. Buffer is not set here, so it
        /// stays null for segments read from an index.
        /// </summary>
        public BufferSegment(XmlNode node)
        {
            ResourceFileName = node.GetStringAttribute(attResourceFileName, string.Empty);
            RelPad = node.GetStringAttribute(attRelPad, string.Empty);
            // For "img\a.png" RelDir is "img"; for a bare name such as "a.png" it is an empty
            // string.
            RelDir = Path.GetDirectoryName(RelPad);
            StartIndex = node.GetIntAttributeValue(attStartIndex, 0);
            Lengte = node.GetIntAttributeValue(attLengte, 0);
            ErrorTekst = node.GetStringAttribute(attErrorTekst, string.Empty);
        }
        /// <summary>
        /// This is the success case used by CreateFromFile. Lengte equals the buffer length and
        /// ErrorTekst is empty, so HasError is false.
        /// </summary>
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
        /// This is the failure case. Lengte is 0 and the buffer is empty, so nothing gets written
        /// for it, while StartIndex keeps the offset the file would have had.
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

        #region Properties
        public bool HasError { get { return !string.IsNullOrEmpty(ErrorTekst); } }
        #endregion

        #region publics
        /// <summary>
        /// Hands the bytes to the caller and replaces the segment's own reference with an empty
        /// array, so a second call returns zero bytes.
        /// </summary>
        public byte[] EmptyBuffer()
        {
            var b = Buffer;
            Buffer = new byte[0];
            return b;
        }
        #region AddToTree
        /// <summary>
        /// Writes the same attribute names that the XML constructor reads, so a saved segment can
        /// be read back. Buffer is not stored, and a null parent is ignored.
        /// </summary>
        public void AddToTree(XmlNode parent)
        {
            if (parent != null)
            {
                // creeer eigen element node.
                var thisNode = parent.OwnerDocument.CreateElement(ndSegemnt);
                // vul attributen
                thisNode.SetAttribute(attResourceFileName, ResourceFileName);
                thisNode.SetAttribute(attRelPad, RelPad);
                thisNode.SetAttribute(attStartIndex, StartIndex.ToString());
                thisNode.SetAttribute(attLengte, Lengte.ToString());
                thisNode.SetAttribute(attErrorTekst, ErrorTekst);
                // voeg toe aan parent
                parent.AppendChild(thisNode);
            }
        }
        #endregion
        #endregion

        #region statics

        public static List<BufferSegment> ReadList(XmlNode parentNode)
        {
            return parentNode.CreateDefLijst<BufferSegment>(ndSegemnt);
        }
        #region CreateFromFile
        /// <summary>
        /// StartIndex is supplied by the caller and not computed here. Any exception while opening
        /// or reading is caught and turned into an error segment that carries the exception
        /// message, so a segment is returned in every case.
        /// </summary>
        public static BufferSegment CreateFromFile(string fullPad, string resourceFileName, string relPad, int startIndex)
        {
            BufferSegment bufferSegment = null;
            try
            {
                using (FileStream inputStream = new FileStream(fullPad, FileMode.Open, FileAccess.Read))
                {
                    // The cast limits a file to int range; VulBuffer reads until the whole
                    // buffer is filled.
                    int lengte = (int)inputStream.Length;

                    byte[] buffer = new byte[lengte];
                    Lib.IO.VulBuffer(inputStream, buffer, lengte);
                    inputStream.Close();

                    bufferSegment = new BufferSegment(resourceFileName, relPad, startIndex,
                        lengte, buffer);
                }
            }
            catch(Exception ex)
            {
                bufferSegment = new BufferSegment(relPad, startIndex, ex.Message);
            }
            return bufferSegment;
        }
        #endregion

        #endregion
    }

}
