using System;
using System.IO;

namespace ElteLix.Library
{
    /// <summary>
    /// Takes a portion of a stream and treats that portion as it's own stream.
    /// Supports both reading and writing.  This is used when an app says to 
    /// "pretend that only part of the file has data in it".
    /// </summary>
    public class SubStream : Stream
    {
        private Stream stream;
        private Int64 length;
        private Int64 position = 0;

        /// <summary>
        /// Initializes a new instance of the SubStream class based on the specified value of stream.
        /// </summary>
        /// <param name="stream">The stream to be opened as a substream.</param>
        /// <param name="count">How many bytes of the raw stream to show; zero or greater.</param>
        public SubStream(Stream stream, Int64 count)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            if (stream.CanSeek == false) throw new ArgumentException("The supplied stream must be seekable");
            if (count < 0) throw new ArgumentOutOfRangeException("count", "The stream length cannot be less than zero");
            this.stream = stream;
            this.length = count;
        }

        /// <summary>
        /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
        /// </summary>
        public override void Flush()
        {
            this.stream.Flush();
        }

        /// <summary>
        /// Reads a block of bytes from the stream and writes the data in a given buffer.
        /// </summary>
        /// <param name="buffer">When this method returns, contains the specified byte array with the values between offset and (offset + count - 1) replaced by the characters read from the current stream.</param>
        /// <param name="offset">The byte offset in buffer at which to begin writing data read from the stream.</param>
        /// <param name="count">The maximum number of bytes to read.</param>
        /// <returns></returns>
        public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
        {
            // work out how many bytes to read to stay
            // within the confines of the substream.
            count = (Int32)Math.Min(count, this.length - this.position);

            // if zero then exit
            if (count == 0) return (0);

            // move the stream to point to where the substream
            // is expecting the read function to work from.
            this.stream.Seek(this.position, SeekOrigin.Begin);

            // read bytes from the stream.
            Int32 got = this.stream.Read(buffer, offset, count);

            // record how many bytes have been read so that
            // future reads can start from the correct position.
            this.position = this.stream.Position;

            // return the number of bytes read to the caller.
            return (got);
        }

        /// <summary>
        /// Sets the position within the current stream.
        /// </summary>
        /// <param name="offset">A byte offset relative to the origin parameter.</param>
        /// <param name="origin">A value of type SeekOrigin indicating the reference point used to obtain the new position.</param>
        /// <returns></returns>
        public override Int64 Seek(Int64 offset, SeekOrigin origin)
        {
            // I've assumed that the application thinks that the stream
            // is starting at the beginning of the file.  This assumes
            // that the caller wants to position from the start of the
            // substream. If this is not the case then we just need to
            // position within the underlying stream and tweak counts.

            switch (origin)
            {
                case SeekOrigin.Begin: this.position = offset; break;
                case SeekOrigin.Current: this.position += offset; break;
                case SeekOrigin.End: this.position = this.length + offset; break;
            }
            if (this.position < 0)
                throw new ArgumentException("Tried to seek to a negative location");

            return (this.position);
        }

        /// <summary>
        /// Sets the length of the current stream.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        public override void SetLength(Int64 value)
        {
            // set the length of the underlying stream
            // and also this substream length counter
            // so that no read/writes go past the final
            // length of the substream.
            if (value < 0) throw new ArgumentOutOfRangeException("value", "The new length of the stream cannot be less than zero");
            this.length = value;
            this.stream.SetLength(value);
        }

        /// <summary>
        /// Writes a block of bytes to the current stream using data read from a buffer.
        /// </summary>
        /// <param name="buffer">The buffer to write data from.</param>
        /// <param name="offset">The byte offset in buffer at which to begin writing from.</param>
        /// <param name="count">The maximum number of bytes to write.</param>
        public override void Write(Byte[] buffer, Int32 offset, Int32 count)
        {
            // don't allow write operations to exceed the length
            // of the substream.  This may not be a problem for
            // the way we use things, (eg XPS files with known
            // lengths) but we don't want it overwriting 
            // the boundaries of our substream.
            if (count > (this.length - this.position))
                throw new Exception("Attempted write beyond stream boundaries.");

            // move the position of the underlying stream
            // relative to where the substream wants things
            // to be written to.
            this.stream.Position = this.position;

            // write the bytes to the stream.
            this.stream.Write(buffer, offset, count);

            // record how many bytes have been written so that
            // future writes can start from the correct position.
            this.position = this.stream.Position;
        }

        /// <summary>
        /// Gets the underlying stream for this substream.
        /// </summary>
        public Stream BaseStream { get { return (this.stream); } }

        /// <summary>
        /// Gets a value indicating whether the current stream supports reading.
        /// </summary>
        public override Boolean CanRead { get { return (this.stream.CanRead); } }

        /// <summary>
        /// Gets a value indicating whether the current stream supports seeking.
        /// </summary>
        public override Boolean CanSeek { get { return (this.stream.CanSeek); } }

        /// <summary>
        /// Gets a value indicating whether the current stream supports writing.
        /// </summary>
        public override Boolean CanWrite { get { return (this.stream.CanWrite); } }

        /// <summary>
        /// Gets the length in bytes of the stream.
        /// </summary>
        public override Int64 Length { get { return (this.length); } }

        /// <summary>
        /// Gets or sets the current position within the stream.
        /// </summary>
        public override Int64 Position
        {

            get
            {
                return (this.position);
            }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException("value", "The new position of the stream cannot be less than zero");
                if (value > this.length)
                    throw (new ArgumentException("Tried to assign a position that falls outside the bounds of the stream"));
                this.position = value;
            }
        }
    }
}
