/*
 * Writes comma-separated rows to a StreamWriter. Every typed Write quotes its value, and commas go
 * between the values on a line. firstValueOnLine tracks the position in the row: WriteNewLine
 * resets it, and the first value written after that skips the leading comma. Close, Flush and
 * Dispose pass straight to the underlying writer.
 */
using System;
using System.IO;
using System.Text;

namespace ElteLix.Library
{
  public sealed class CsvWriter : IDisposable
  {
    private bool firstValueOnLine;
    private StreamWriter streamWriter;
    private const char Comma = ',';
    private const char EscapeChar = '"';
    private const char StringDelimiterChar = '"';

    public CsvWriter(Stream stream)
    {
      this.streamWriter = new StreamWriter(stream);
      this.firstValueOnLine = true;
    }

    public CsvWriter(String path)
    {
      this.streamWriter = new StreamWriter(path);
      this.firstValueOnLine = true;
    }

    public CsvWriter(Stream stream, Encoding encoding)
    {
      this.streamWriter = new StreamWriter(stream, encoding);
      this.firstValueOnLine = true;
    }

    public CsvWriter(String path, bool append)
    {
      this.streamWriter = new StreamWriter(path, append);
      this.firstValueOnLine = true;
    }

    public CsvWriter(Stream stream, Encoding encoding, int bufferSize)
    {
      this.streamWriter = new StreamWriter(stream, encoding, bufferSize);
      this.firstValueOnLine = true;
    }

    public CsvWriter(String path, bool append, Encoding encoding)
    {
      this.streamWriter = new StreamWriter(path, append, encoding);
      this.firstValueOnLine = true;
    }

    public CsvWriter(String path, bool append, Encoding encoding, int bufferSize)
    {
      this.streamWriter = new StreamWriter(path, append, encoding, bufferSize);
      this.firstValueOnLine = true;
    }
    
    public void Close()
    {
      this.streamWriter.Close();
    }

    public void Dispose()
    {
      this.streamWriter.Dispose();
    }

    public void Flush()
    {
      this.streamWriter.Flush();
    }
    
    private void WriteComma()
    {
      this.streamWriter.Write(Comma);
    }

    public void WriteNewLine()
    {
      this.streamWriter.WriteLine();
      this.firstValueOnLine = true;
    }

    /// <summary>
    /// Writes the text unquoted and unescaped, so the caller must supply valid CSV. A separating
    /// comma is still added when needed.
    /// </summary>
    public void WriteRawString(string rawValue)
    {
      if (this.firstValueOnLine == false)
      {
        this.WriteComma();
      }
      else
      {
        this.firstValueOnLine = false;
      }
      this.streamWriter.Write(rawValue);
    }

    public void Write(char value)
    {
      this.Write(value.ToString());
    }

    public void Write(string value)
    {
      // Each double quote is doubled and the whole value is wrapped in quotes, e.g. He said "hi"
      // becomes "He said ""hi""". A null value writes an empty quoted field.
      string escaped = (value == null) ? String.Empty : value.Replace(StringDelimiterChar.ToString(), EscapeChar.ToString() + StringDelimiterChar);
      this.WriteRawString(StringDelimiterChar + escaped + StringDelimiterChar);
    }

    public void Write(bool value)
    {
      // Booleans are written as a quoted "1" or "0", not as True or False.
      if (value == true)
      {
        this.Write("1");
      }
      else
      {
        this.Write("0");
      }
    }

    public void Write(decimal value)
    {
      // Numbers and dates use the current culture's format. A comma decimal separator, as in 1,5,
      // stays inside the quotes and so does not split the field.
      this.Write(value.ToString());
    }

    public void Write(double value)
    {
      this.Write(value.ToString());
    }

    public void Write(int value)
    {
      this.Write(value.ToString());
    }

    public void Write(float value)
    {
      this.Write(value.ToString());
    }

    public void Write(System.DateTime value)
    {
      this.Write(value.ToString());
    }
  }
}
