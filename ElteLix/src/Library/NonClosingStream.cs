namespace ElteLix.Library
{
    using System;
    using System.IO;
    using System.Runtime.Remoting;

    /// <summary>
    ///     Provides a stream that prevents the underlying stream from being closed. Useful for
    ///     streams that are wrapped with another stream.
    /// </summary>
    public class NonClosingStream : Stream
    {
        /// <summary>
        ///     Stream being wrapped.
        /// </summary>
        private Stream underlyingStream;

        /// <summary>
        ///     Initializes a new instance of the NonClosingStream class.
        /// </summary>
        /// <param name="underlyingStream">Stream being wrapped.</param>
        public NonClosingStream(Stream underlyingStream)
        {
            this.underlyingStream = underlyingStream;
        }

        /// <summary>
        ///     Gets a value indicating whether a read operation can succeeded.
        /// </summary>
        public override bool CanRead
        {
            get { return this.UnderlyingStream.CanRead; }
        }

        /// <summary>
        ///     Gets a value indicating whether the stream supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            get { return this.UnderlyingStream.CanSeek; }
        }

        /// <summary>
        ///     Gets a value indicating whether this stream supports timeouts.
        /// </summary>
        public override bool CanTimeout
        {
            get { return this.UnderlyingStream.CanTimeout; }
        }

        /// <summary>
        ///     Gets a value indicating whether a write operation can succeeded.
        /// </summary>
        public override bool CanWrite
        {
            get { return this.UnderlyingStream.CanWrite; }
        }

        /// <summary>
        ///     Gets the length of the stream.
        /// </summary>
        public override long Length
        {
            get { return this.UnderlyingStream.Length; }
        }

        /// <summary>
        ///     Gets or sets the position in the stream.
        /// </summary>
        public override long Position
        {
            get { return this.UnderlyingStream.Position; }

            set { this.UnderlyingStream.Position = value; }
        }

        /// <summary>
        ///     Gets or sets the timeout to be used during reads.
        /// </summary>
        public override int ReadTimeout
        {
            get
            {
                return this.UnderlyingStream.ReadTimeout;
            }

            set
            {
                this.UnderlyingStream.ReadTimeout = value;
            }
        }

        /// <summary>
        ///     Gets the underlying stream.
        /// </summary>
        protected Stream UnderlyingStream
        {
            get { return this.underlyingStream; }
        }

        /// <summary>
        ///     Gets or sets the timeout to be used during writes.
        /// </summary>
        public override int WriteTimeout
        {
            get
            {
                return this.UnderlyingStream.WriteTimeout;
            }

            set
            {
                this.UnderlyingStream.WriteTimeout = value;
            }
        }

        /// <summary>
        ///     Begins an asynchronous read operation.
        /// </summary>
        /// <param name="buffer">Buffer to read data being read 
        ///     into.</param>
        /// <param name="offset">Zero-based byte offset being read from.</param>
        /// <param name="count">Number of bytes of data to read.</param>
        /// <param name="callback">Method invoked when the read completes.</param>
        /// <param name="state">Operations state object.</param>
        /// <returns>Status of the operation.</returns>
        public override IAsyncResult BeginRead(
            byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return this.UnderlyingStream.BeginRead(buffer, offset, count, callback, state);
        }

        /// <summary>
        ///     Begins an asynchronous write operation.
        /// </summary>
        /// <param name="buffer">Data to be written.</param>
        /// <param name="offset">Zero-based byte offset being written from.</param>
        /// <param name="count">Number of bytes of data to write.</param>
        /// <param name="callback">Method invoked when the read completes.</param>
        /// <param name="state">Operations state object.</param>
        /// <returns>Status of the operation.</returns>
        public override IAsyncResult BeginWrite(
            byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return this.UnderlyingStream.BeginWrite(buffer, offset, count, callback, state);
        }

        /// <summary>
        ///     Closes the stream.
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        ///     Creates an objref.
        /// </summary>
        /// <param name="requestedType">Type to create object ref of.</param>
        /// <returns>Objref for the stream.</returns>
        public override ObjRef CreateObjRef(Type requestedType)
        {
            return this.UnderlyingStream.CreateObjRef(requestedType);
        }

        /// <summary>
        ///     Closes the stream properly.
        /// </summary>
        /// <param name="disposing">True if the stream should be deallocated, false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
        }

        /// <summary>
        ///     Ends an asynchronous read operation.
        /// </summary>
        /// <param name="asyncResult">Status of the operation.</param>
        /// <returns>Number of bytes read.</returns>
        public override int EndRead(IAsyncResult asyncResult)
        {
            return this.UnderlyingStream.EndRead(asyncResult);
        }

        /// <summary>
        ///     Ends an asynchronous write operation.
        /// </summary>
        /// <param name="asyncResult">Status of the operation.</param>
        public override void EndWrite(IAsyncResult asyncResult)
        {
            this.UnderlyingStream.EndWrite(asyncResult);
        }

        /// <summary>
        ///     Checks if this stream equals another object.
        /// </summary>
        /// <param name="obj">The object being checked.</param>
        /// <returns>True if this object equals the one specified.</returns>
        public override bool Equals(object obj)
        {
            return this.UnderlyingStream.Equals(obj);
        }

        /// <summary>
        ///     Discards and buffers and writes any buffered data to the underlying device.
        /// </summary>
        public override void Flush()
        {
            this.UnderlyingStream.Flush();
        }

        /// <summary>
        ///     Gets the hash code of this stream.
        /// </summary>
        /// <returns>The hash code from the base class.</returns>
        public override int GetHashCode()
        {
            return this.UnderlyingStream.GetHashCode();
        }

        /// <summary>
        ///     Initialises the remoting lifetime service.
        /// </summary>
        /// <returns>Lifetime Service.</returns>
        public override object InitializeLifetimeService()
        {
            return this.UnderlyingStream.InitializeLifetimeService();
        }

        /// <summary>
        ///     Reads sequence of bytes from the stream.
        /// </summary>
        /// <param name="buffer">Buffer of data being read into.</param>
        /// <param name="offset">The byte offset after which to start read data.</param>
        /// <param name="count">Number of bytes of data to read from the stream.</param>
        /// <returns>Number of bytes read.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return this.UnderlyingStream.Read(buffer, offset, count);
        }

        /// <summary>
        ///     Reads a byte of data.
        /// </summary>
        /// <returns>Byte in the stream.</returns>
        public override int ReadByte()
        {
            return this.UnderlyingStream.ReadByte();
        }

        /// <summary>
        ///     Sets the position of the stream.
        /// </summary>
        /// <param name="offset">Zero-based byte offset.</param>
        /// <param name="origin">Location to start seeking from.</param>
        /// <returns>New position in the stream.</returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            return this.UnderlyingStream.Seek(offset, origin);
        }

        /// <summary>
        ///     Sets the length of the stream.
        /// </summary>
        /// <param name="value">Length to set the stream to.</param>
        public override void SetLength(long value)
        {
            this.UnderlyingStream.SetLength(value);
        }

        /// <summary>
        ///     Writes a sequence of bytes to the stream.
        /// </summary>
        /// <param name="buffer">Buffer of data to write.</param>
        /// <param name="offset">The byte offset after which to start writing data.</param>
        /// <param name="count">Number of bytes of data to write to the stream.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            this.UnderlyingStream.Write(buffer, offset, count);
        }

        /// <summary>
        ///     Writes a byte of data to the stream.
        /// </summary>
        /// <param name="value">Data to write to the stream.</param>
        public override void WriteByte(byte value)
        {
            this.UnderlyingStream.WriteByte(value);
        }
    }
}
