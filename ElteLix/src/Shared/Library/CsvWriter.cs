/*
 * Writes comma-separated records through a StreamWriter, one value per call, with each record
 * ended by WriteNewLine. A single flag records whether the next value starts a line, so every
 * Write method puts a comma before every value except the first one on a line. Strings and chars
 * are wrapped in double quotes, and strings have their embedded quotes doubled. Raw strings,
 * numbers and booleans are written unquoted, and dates are written in the sortable format. The
 * StreamWriter owns the target stream or file, so Close or Dispose ends both.
 */
namespace ElteLix.Shared.Library
{
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// This class writes comma separated records to a specified Stream.
    /// </summary>
    public sealed class CsvWriter : IDisposable
    {
        /// <summary>
        /// The comma charactor.
        /// </summary>
        private const char Comma = ',';

        /// <summary>
        /// The escape charactor (a double quote).
        /// </summary>
        private const char EscapeChar = '"';

        /// <summary>
        /// The double quote charactor.
        /// </summary>
        private const char StringDelimiterChar = '"';

        /// <summary>
        /// A <see cref="Boolean"/> value indicating whether the next value will be the first on the line.
        /// </summary>
        private bool firstValueOnLine;

        /// <summary>
        /// A <see cref="StreamWriter"/> containing the underlying stream writer.
        /// </summary>
        private StreamWriter streamWriter;

        /// <summary>
        /// Initializes a new <see cref="CsvWriter"/> with a default encoding and a default buffer size using the specified stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <exception cref="ArgumentNullException"><paramref name="stream"/> is null.</exception>
        /// <exception cref="ArgumentException">The stream does not support writing or is already closed.</exception>
        public CsvWriter( Stream stream )
        {
            // StreamWriter's default encoding is UTF-8 without a byte order mark, and the writer
            // takes ownership of the stream, so closing this object closes the stream.
            this.streamWriter = new StreamWriter( stream );
            // A bool field defaults to false, so without this assignment the first value written
            // would be preceded by a comma.
            this.firstValueOnLine = true;
        }

        /// <summary>
        /// Initializes a new <see cref="CsvWriter"/> with the default encoding and default buffer size using the specified file.
        /// </summary>
        /// <param name="path">The complete file path to write to.</param>
        /// <exception cref="ArgumentException"><paramref name="path"/> is a zero-length string, contains only white space, or contains one or more invalid characters.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is null.</exception>
        /// <exception cref="DirectoryNotFoundException">The specified path is invalid, such as being on an unmapped drive.</exception>
        /// <exception cref="UnauthorizedAccessException"><paramref name="path"/> specified a directory.
        /// - or - 
        /// The caller does not have the required permission.
        /// </exception>
        /// <exception cref="IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Security.SecurityException"><paramref name="path"/> specifies a file that is read-only.
        /// - or - 
        /// This operation is not supported on the current platform.
        /// - or - 
        /// <paramref name="path"/> specifies a directory.
        /// - or - 
        ///  The caller does not have the required permission.
        /// </exception>
        public CsvWriter( string path )
        {
            // This opens the file for writing, creating it or overwriting an existing one.
            this.streamWriter = new StreamWriter( path );
            this.firstValueOnLine = true;
        }

        /// <summary>
        /// Initializes a new <see cref="CsvWriter"/> with the specified encoding and a default buffer size.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="encoding">The character encoding to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="stream"/> or <paramref name="encoding"/> is null.</exception>
        /// <exception cref="ArgumentException">The stream does not support writing or is already closed.</exception>
        public CsvWriter( Stream stream, System.Text.Encoding encoding )
        {
            // The given encoding decides the bytes written, including any preamble the encoding
            // emits at the start of the stream.
            this.streamWriter = new StreamWriter( stream, encoding );
            // Every constructor resets the flag so the first value on the first line gets no
            // leading comma.
            this.firstValueOnLine = true;
        }

        /// <summary>
        /// Initializes a new <see cref="CsvWriter"/> with the specified append settings and a default buffer size using the specified file.
        /// </summary>
        /// <param name="path">The complete file path to write to.</param>
        /// <param name="append">
        /// A Boolean that determines whether to append data to the file if it exists. If false, the file (if it exists) will be overwritten. 
        /// If the specified file does not exist, a new file is created, regardless of the value of this parameter.
        /// </param>
        /// <exception cref="ArgumentException"><paramref name="path"/> is a zero-length string, contains only white space, or contains one or more invalid characters.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is null.</exception>
        /// <exception cref="DirectoryNotFoundException">The specified path is invalid, such as being on an unmapped drive.</exception>
        /// <exception cref="UnauthorizedAccessException"><paramref name="path"/> specified a directory.
        /// - or - 
        /// The caller does not have the required permission.
        /// </exception>
        /// <exception cref="IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Security.SecurityException"><paramref name="path"/> specifies a file that is read-only.
        /// - or - 
        /// This operation is not supported on the current platform.
        /// - or - 
        /// <paramref name="path"/> specifies a directory.
        /// - or - 
        ///  The caller does not have the required permission.
        /// </exception>
        public CsvWriter( string path, bool append )
        {
            // With append set to true, new records follow the existing content, and the flag still
            // starts as true, so the first value gets no leading comma wherever the existing file
            // ends.
            this.streamWriter = new StreamWriter( path, append );
            this.firstValueOnLine = true;
        }

        /// <summary>
        /// Initializes a new <see cref="CsvWriter"/> for the specified stream, character encoding, and buffer size.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="encoding">The character encoding to use.</param>
        /// <param name="bufferSize">The buffer size, in bytes.</param>
        /// <exception cref="ArgumentNullException"><paramref name="stream"/> or <paramref name="encoding"/> is null.</exception>
        /// <exception cref="ArgumentException">The stream does not support writing or is already closed.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="bufferSize"/> is negative.</exception>
        public CsvWriter( Stream stream, System.Text.Encoding encoding, int bufferSize )
        {
            // bufferSize only sets how much StreamWriter collects before it writes to the stream;
            // it does not change the output.
            this.streamWriter = new StreamWriter( stream, encoding, bufferSize );
            this.firstValueOnLine = true;
        }

        /// <summary>
        /// Initializes a new <see cref="CsvWriter"/> with the specified encoding and append settings and a default buffer size using the specified file.
        /// </summary>
        /// <param name="path">The complete file path to write to.</param>
        /// <param name="append">
        /// A Boolean that determines whether to append data to the file if it exists. If false, the file (if it exists) will be overwritten. 
        /// If the specified file does not exist, a new file is created, regardless of the value of this parameter.
        /// </param>
        /// <param name="encoding">The character encoding to use.</param>
        /// <exception cref="ArgumentException"><paramref name="path"/> is a zero-length string, contains only white space, or contains one or more invalid characters.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is null.</exception>
        /// <exception cref="DirectoryNotFoundException">The specified path is invalid, such as being on an unmapped drive.</exception>
        /// <exception cref="UnauthorizedAccessException"><paramref name="path"/> specified a directory.
        /// - or - 
        /// The caller does not have the required permission.
        /// </exception>
        /// <exception cref="IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Security.SecurityException"><paramref name="path"/> specifies a file that is read-only.
        /// - or - 
        /// This operation is not supported on the current platform.
        /// - or - 
        /// <paramref name="path"/> specifies a directory.
        /// - or - 
        ///  The caller does not have the required permission.
        /// </exception>
        public CsvWriter( string path, bool append, System.Text.Encoding encoding )
        {
            // The encoding applies to the text written by this writer.
            this.streamWriter = new StreamWriter( path, append, encoding );
            this.firstValueOnLine = true;
        }

        /// <summary>
        /// Initializes a new <see cref="CsvWriter"/> with the specified encoding, append settings and buffer size using the specified file.
        /// </summary>
        /// <param name="path">The complete file path to write to.</param>
        /// <param name="append">
        /// A Boolean that determines whether to append data to the file if it exists. If false, the file (if it exists) will be overwritten. 
        /// If the specified file does not exist, a new file is created, regardless of the value of this parameter.
        /// </param>
        /// <param name="encoding">The character encoding to use.</param>
        /// <param name="bufferSize">The required buffer size, in bytes.</param>
        /// <exception cref="ArgumentException"><paramref name="path"/> is a zero-length string, contains only white space, or contains one or more invalid characters.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is null.</exception>
        /// <exception cref="DirectoryNotFoundException">The specified path is invalid, such as being on an unmapped drive.</exception>
        /// <exception cref="UnauthorizedAccessException"><paramref name="path"/> specified a directory.
        /// - or - 
        /// The caller does not have the required permission.
        /// </exception>
        /// <exception cref="IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Security.SecurityException"><paramref name="path"/> specifies a file that is read-only.
        /// - or - 
        /// This operation is not supported on the current platform.
        /// - or - 
        /// <paramref name="path"/> specifies a directory.
        /// - or - 
        ///  The caller does not have the required permission.
        /// </exception>
        public CsvWriter( string path, bool append, System.Text.Encoding encoding, int bufferSize )
        {
            // This combines the path, append, encoding and buffer size options of the constructors
            // above.
            this.streamWriter = new StreamWriter( path, append, encoding, bufferSize );
            this.firstValueOnLine = true;
        }

        /// <summary>
        /// Closes the current Object and the underlying stream.
        /// </summary>
        public void Close()
        {
            // Close flushes buffered text and closes the underlying stream or file; any later
            // Write call throws ObjectDisposedException.
            streamWriter.Close();
        }

        /// <summary>
        /// Releases the resources used by this <see cref="CsvWriter"/>.
        /// </summary>
        public void Dispose()
        {
            // Disposing also flushes and closes the underlying stream, so a using block is enough
            // to save all written records.
            streamWriter.Dispose();
        }

        /// <summary>
        /// Clears all buffers for the current writer and causes any buffered data
        /// to be written to the underlying stream.
        /// </summary>
        public void Flush()
        {
            // Buffered text stays in memory until this call, Close or Dispose.
            this.streamWriter.Flush();
        }

        /// <summary>
        /// Writes a comma to the underlying stream.
        /// </summary>
        private void WriteComma()
        {
            this.streamWriter.Write( Comma );
        }

        /// <summary>
        /// Writes a line terminator to the underlying stream.
        /// </summary>
        public void WriteNewLine()
        {
            // WriteLine emits the writer's newline sequence, and resetting the flag makes the next
            // value start the new record without a comma.
            this.streamWriter.WriteLine();
            this.firstValueOnLine = true;
        }

        /// <summary>
        /// Writes a string to the underlying stream as a raw value.
        /// </summary>
        /// <param name="rawValue">The value to write.</param>
        public void WriteRawString( string rawValue )
        {
            // The same separator check opens every Write method: no comma before the first value
            // of a line, and a comma before each later one.
            if ( !this.firstValueOnLine )
            {
                this.WriteComma();
            }

            // The text is written without quotes or escaping, so any commas, quotes or line breaks
            // it contains pass straight into the output and can change how the record splits.
            this.streamWriter.Write( rawValue );

            this.firstValueOnLine = false;
        }

        /// <summary>
        /// Writes a character to the underlying stream.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write( char value )
        {
            if ( !this.firstValueOnLine )
            {
                this.WriteComma();
            }

            // The character is written between quotes, with a quote doubled; for example, Write('x')
            // produces "x".
            this.streamWriter.Write( StringDelimiterChar );
            if ( value == StringDelimiterChar )
            {
                this.streamWriter.Write( EscapeChar );
            }
            this.streamWriter.Write( value );
            this.streamWriter.Write( StringDelimiterChar );

            this.firstValueOnLine = false;
        }

        /// <summary>
        /// Writes a string to the underlying stream.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write( string value )
        {
            if ( !this.firstValueOnLine )
            {
                this.WriteComma();
            }

            // string has no Contains(char) overload on this framework, so this is the LINQ
            // Enumerable.Contains imported above, and a null value throws here.
            if ( value.Contains( StringDelimiterChar ) )
            {
                // Each quote becomes two quotes; for example, the text a"b is written as "a""b"
                // once the enclosing quotes are added.
                value = value.Replace( "" + StringDelimiterChar, "" + EscapeChar + StringDelimiterChar );
            }

            // Strings are always quoted, so an empty string is written as "" and commas or line
            // breaks inside the value stay part of one field.
            this.streamWriter.Write( StringDelimiterChar );
            this.streamWriter.Write( value );
            this.streamWriter.Write( StringDelimiterChar );

            this.firstValueOnLine = false;
        }

        /// <summary>
        /// Writes a <see cref="Boolean"/> to the underlying stream.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write( bool value )
        {
            if ( !this.firstValueOnLine )
            {
                this.WriteComma();
            }

            // StreamWriter writes the boolean as the unquoted text True or False.
            this.streamWriter.Write( value );

            this.firstValueOnLine = false;
        }

        /// <summary>
        /// Writes a <see cref="Decimal"/> to the underlying stream.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write( decimal value )
        {
            if ( !this.firstValueOnLine )
            {
                this.WriteComma();
            }

            // The decimal is written unquoted, using invariant number formatting.
            this.streamWriter.Write( value.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
            this.firstValueOnLine = false;
        }

        /// <summary>
        /// Writes a <see cref="Double"/> to the underlying stream.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write( double value )
        {
            if ( !this.firstValueOnLine )
            {
                this.WriteComma();
            }

            // The double is written unquoted, using invariant number formatting.
            this.streamWriter.Write( value.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
            this.firstValueOnLine = false;
        }

        /// <summary>
        /// Writes an <see cref="Int32"/> to the underlying stream.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write( int value )
        {
            if ( !this.firstValueOnLine )
            {
                this.WriteComma();
            }

            // The int is written unquoted, using the writer's number formatting.
            this.streamWriter.Write( value );
            this.firstValueOnLine = false;
        }

        /// <summary>
        /// Writes a <see cref="Single"/> to the underlying stream.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write( float value )
        {
            if ( !this.firstValueOnLine )
            {
                this.WriteComma();
            }

            // The float is written unquoted, using invariant number formatting.
            this.streamWriter.Write( value.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
            this.firstValueOnLine = false;
        }

        /// <summary>
        /// Writes a <see cref="DateTime"/> to the underlying stream.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write( DateTime value )
        {
            if ( !this.firstValueOnLine )
            {
                this.WriteComma();
            }

            // The "s" format gives the sortable pattern yyyy-MM-ddTHH:mm:ss with no time zone
            // offset, written unquoted.
            this.streamWriter.Write( value.ToString( "s" ) );
            this.firstValueOnLine = false;
        }
    }
}
