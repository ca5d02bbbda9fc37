using System;
using System.IO;
using System.Text;

namespace ElteLix.Library
{
    public sealed class TextOperations
    {
        #region Constants
        private const Int32 IsTextUnicodeSampleSize = 1024;
        #endregion Constants

        /// <summary>
        /// Hides the constructor
        /// </summary>
        private TextOperations() { }

        /// <summary>
        /// Determines whether the data passed in to the text file is acsii, utf-16, utf-8 or utf-32 encoded.
        ///<remarks>Adapted from http://unicode.org/faq/utf_bom.html#BOM </remarks>
        /// </summary>
        /// <param name="fileName">The absolute path to the text file to check.</param>
        /// <param name="encoding">The guessed encoding type.</param>
        public static Boolean DetermineTextFileEncoding(string fileName, out Encoding encoding)
        {
            // default to ascii
            encoding = Encoding.ASCII;

            // Read the BOM
            var encodingBytes = new byte[4];
            using (var fileStreamer = File.OpenRead(fileName))
            {
                fileStreamer.Read(encodingBytes, 0, 4);
            }

            // Analyze the BOM
            if (encodingBytes[0] == 0x2b && encodingBytes[1] == 0x2f && encodingBytes[2] == 0x76) return (true); //UTF7
            if (encodingBytes[0] == 0xef && encodingBytes[1] == 0xbb && encodingBytes[2] == 0xbf)
            {
                encoding = Encoding.UTF8;
                return (true);
            }
            if (encodingBytes[0] == 0xff && encodingBytes[1] == 0xfe) // ucs-2le, ucs-4le
            {
                encoding = Encoding.Unicode;
                return (true);
            }
            if (encodingBytes[0] == 0xfe && encodingBytes[1] == 0xff) return (true); // ucs-2be
            if (encodingBytes[0] == 0x00 && encodingBytes[1] == 0x00 && encodingBytes[2] == 0xfe && encodingBytes[3] == 0xff) return (true); // UTF32-BigEndian
            if (encodingBytes[0] == 0x84 && encodingBytes[1] == 0x31 && encodingBytes[2] == 0x95 && encodingBytes[3] == 0x33) return (true); // GB-18030

            // No BOM so we have to determine it
            var text = File.ReadAllText(fileName);
            if (!IsTextAscii(text))
            {
                encoding = Encoding.GetEncoding(1252);
            }

            // we don't detect double-byte fonts, or non-standard encodings
            // so we have to assume it's a text file
            return (true);
        }

        /// <summary>
        /// Determines whether the specified text is ascii.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>
        /// 	<c>true</c> if the specified text is ascii; otherwise, <c>false</c>.
        /// </returns>
        public static Boolean IsTextAscii(string text)
        {
            return (text.Length == Encoding.UTF8.GetByteCount(text));
        }
    }
}
