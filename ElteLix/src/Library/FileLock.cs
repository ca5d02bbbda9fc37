using System;
using System.IO;

namespace ElteLix.Library
{
   /// <summary>
   /// A class for locking files across potentially different processes.
   /// </summary>
   public sealed class FileLock : IDisposable
   {
      private FileStream lockFile = null;
      private string fileName = null;
      private bool locked = false;
      
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="fileName">Fully-qualified file name to lock</param>
      public FileLock( string fileName )
      {
         this.fileName = fileName;
      }

      /// <summary>
      /// The LockFile internal object
      /// </summary>
      public FileStream LockFile
      {
         get
         {
            return lockFile;
         }
      }         

      private bool InternalLock( int timeout, bool readLock )
      {
         int sleepMsec = 100;

         // Check to see if it is already locked and throw an exception if so
         if( locked == true )
         {
            throw new ApplicationException( "File is already locked" );
         }
         lockFile = null;

         DateTime startAttempt = DateTime.Now;

         for( int attempts = 0; ( lockFile == null ); ++attempts )
         {
            // Abort if timeout exceeded when calling Lock with timeout greater than 0
            if( timeout > 0 )
            {
               TimeSpan elapsed = DateTime.Now.Subtract( startAttempt );

               if( elapsed.TotalMilliseconds > timeout )
               {
                  break;
               }
            }

            // This is the minimum sleep so that Timeout < sleepMsec actually
            // waits a bit so we don't have to define a MinTimeout constant
            System.Threading.Thread.Sleep( sleepMsec );

            try
            {
               lockFile = new FileStream(
                  fileName,
                  FileMode.OpenOrCreate,
                  ( ( readLock == true )
                  ? FileAccess.Read
                  : FileAccess.ReadWrite ),
                  FileShare.None );
            }
            catch( DirectoryNotFoundException )
            {
               throw;
            }
            catch( IOException )
            {
               lockFile = null;
            }
         }

         return ( lockFile != null );
      }

      /// <summary>
      /// Locks the file for reading or writing within the specified timeout or forever
      /// </summary>
      /// <param name="timeout">Maximum lapsed time before aborting lock attempt</param>
      /// <param name="readLock">True to open the file for reading only</param>
      /// <returns>Lock status</returns>
      public bool Lock( int timeout, bool readLock )
      {
         try
         {
           this.locked = InternalLock( timeout, readLock );  
         }
         catch
         {
            locked = ( lockFile != null );
         }
         
         return locked;
      }
      
      /// <summary>
      /// Locks the file exclusively within the specified timeout or forever
      /// </summary>
      /// <param name="timeout">Maximum lapsed time before aborting lock attempt</param>
      /// <returns>Lock status</returns>
      public bool Lock( int timeout )
      {
         return this.Lock(timeout, false);
      }
      
      /// <summary>
      /// Dispose internal resources.
      /// </summary>
      public void Dispose()
      {
         // Close file for finalization
         if( lockFile != null )
         {
            lockFile.Close();
            lockFile.Dispose();
            locked = false;
         }
      }
   }
}
