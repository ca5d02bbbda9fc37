/*
 * Extension methods on a NuGet package file. `ComputeHash` hashes the file's stream; it uses the
 * caller's algorithm if one is given, and otherwise creates a SHA-256 provider and disposes of it
 * afterwards. `TargetIsAvailable` checks whether the file at the package file's `Path` can be
 * opened for exclusive read-write access, waiting and retrying while it cannot. The two methods
 * share no state.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using NuGet;

namespace ElteLix.Updater.Core.Authoring
{
    /// <summary>The physical package file extensions class.</summary>
    public static class PhysicalPackageFileExtensions
    {
        #region Public Methods
        /// <summary>Computes the hash.</summary>
        /// <param name="packageFile">The package file.</param>
        /// <param name="hashAlgorithm">The hash algorithm.</param>
        /// <returns>A byte[].</returns>
        public static byte[] ComputeHash(this IPackageFile packageFile, HashAlgorithm hashAlgorithm = null)
        {
            // `ownedAlgorithm` is non-null only when this method created the algorithm, so the
            // `using` below disposes only that one; a caller-supplied algorithm stays usable
            // because a `using` on null does nothing.
            var ownedAlgorithm = hashAlgorithm == null ? new SHA256CryptoServiceProvider() : null;
            hashAlgorithm = hashAlgorithm ?? ownedAlgorithm;

            using (ownedAlgorithm)
            using (var stream = packageFile.GetStream())
            {
                // The hash covers the stream from its current position to the end, and the stream
                // is disposed after hashing.
                return hashAlgorithm.ComputeHash(stream);
            }
        }

        /// <summary>Targets the is available.</summary>
        /// <param name="packageFile">The package file.</param>
        /// <param name="retryCount">Number of retries if timed out.</param>
        /// <param name="retryInterval">Seconds between retries.</param>
        /// <returns>A bool.</returns>
        public static bool TargetIsAvailable(
            this IPackageFile packageFile,
            int retryCount = 10,
            int retryInterval = 5
            )
        {
            // A file that does not exist counts as available, because there is nothing at the path
            // that could be locked.
            if (!File.Exists(packageFile.Path))
            {
                return true;
            }

            // Lock and permission failures become null instead of exceptions, so the retry loop
            // can treat them as "busy, try again"; other exceptions still propagate.
            Func<string, FileAccess, FileShare, FileStream> tryOpenFile = (path, access, share) =>
            {
                try
                {
                    return File.Open(path, FileMode.Open, access, share);
                }
                catch (IOException)
                {
                    return null;
                }
                catch (UnauthorizedAccessException)
                {
                    // This might happen when the file is read-only
                    return null;
                }
            };

            // With the defaults of 10 and 5 seconds, this makes up to 10 attempts and sleeps 5 s
            // after each failure, including the last one, so it waits about 50 s in total. A
            // `maxRetries` of 0 or 1 still makes one attempt.
            Func<string, FileAccess, FileShare, int, TimeSpan, FileStream> tryOpenFileWithRetry = (path, access, share, maxRetries, delay) =>
            {
                do
                {
                    var stream = tryOpenFile(path, access, share);

                    if (stream != null)
                    {
                        return stream;
                    }

                    Thread.Sleep(delay);

                } while (--maxRetries > 0);

                return null;
            };

            // `FileShare.None` makes the open fail while any other handle is held on the file. The
            // stream is closed at once, because only whether it opened matters.
            using (var stream = tryOpenFileWithRetry(packageFile.Path, FileAccess.ReadWrite, FileShare.None, retryCount, TimeSpan.FromSeconds(retryInterval)))
            {
                return stream != null;
            }
        }
        #endregion
    }
}
