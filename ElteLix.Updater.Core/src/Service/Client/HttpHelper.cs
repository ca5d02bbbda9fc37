using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using System.IO;
using System.Security;
using System.Xml.Serialization;

using ElteLix.Updater.Logging;

namespace ElteLix.Administrator.Updater.Service.Client
{
    /// <summary>
    /// Helper methods for working with web requests.
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// A wrapper around HttpWebRequest to make it more flexible for making various request where we need extra control over what 
        /// happens at various stages of the request/response cycle.
        /// </summary>
        /// <typeparam name="T">The data type to return.</typeparam>
        /// <param name="request">The request to process.</param>
        /// <param name="httpStatusCode">The status code returned by the request.</param>
        /// <param name="writeToRequestStream">A method to handle writing data to a request stream if required.</param>
        /// <param name="responseHandler">A method to handle the response if required.</param>
        /// <returns>The result of the response handler, or the default value when there is no handler.</returns>
        public static T HttpRequestHelper<T>(WebRequest request, out HttpStatusCode httpStatusCode, Action<Stream> writeToRequestStream = null, Func<WebResponse, T> responseHandler = null)
        {
            // Keep the current callback so that it can be restored once the request has completed.
            RemoteCertificateValidationCallback validationCallback = ServicePointManager.ServerCertificateValidationCallback;

            Log.Debug("Processing HTTP request for {0} {1}", request.Method, request.RequestUri);

            try
            {
                // Validate the server certificate with revocation checking for the duration of the request.
                ServicePointManager.ServerCertificateValidationCallback = CertificateValidationCallback;

                // Add the basic authentication if required.
                request.Headers.Set("Authorization", BuildBasicAuthorizationParameter());

                // Allows the caller to write data to the request stream.
                if (writeToRequestStream != null)
                {
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        writeToRequestStream(requestStream);
                    }
                }

                // Perform the request and return the result; the response is closed once handled, so its connection is free again.
                using (WebResponse response = request.GetResponse())
                {
                    httpStatusCode = ((HttpWebResponse)response).StatusCode;
                    return responseHandler == null ? default(T) : responseHandler(response);
                }
            }
            catch (Exception ex)
            {
                // Log the exception.
                Log.Error(ex, "Exception processing web request for {0} {1}. {2}", request.Method, request.RequestUri, ex);
                throw;
            }
            finally
            {
                // Revert back to default security.
                ServicePointManager.ServerCertificateValidationCallback = validationCallback;
            }
        }

        /// <summary>
        /// A wrapper around HttpWebRequest for requests whose response is handled as an untyped object.
        /// </summary>
        /// <param name="request">The request to process.</param>
        /// <param name="httpStatusCode">The status code returned by the request.</param>
        /// <param name="writeToRequestStream">A method to handle writing data to a request stream if required.</param>
        /// <param name="responseHandler">A method to handle the response if required.</param>
        public static void HttpRequestHelper(WebRequest request, out HttpStatusCode httpStatusCode, Action<Stream> writeToRequestStream = null, Func<WebResponse, object> responseHandler = null)
        {
            HttpRequestHelper<object>(request, out httpStatusCode, writeToRequestStream, responseHandler);
        }

        /// <summary>
        /// Certificate validation callback.
        /// </summary>
        /// <param name="sender">The object sending the request.</param>
        /// <param name="cert">The certificate to validate.</param>
        /// <param name="chain">The certificate chain.</param>
        /// <param name="errors">The SSL errors returned by the original callback.</param>
        /// <returns>
        ///   <c>true</c> if the certificate should be trusted; otherwise <c>false</c>.
        /// </returns>
        private static bool CertificateValidationCallback(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
        {
            // Configure revocation checking for the chain.
            chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
            chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
            chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);

            bool isValid = chain.Build(new X509Certificate2(cert));
            if (!isValid)
            {
                foreach (X509ChainStatus status in chain.ChainStatus)
                {
                    if (status.Status == X509ChainStatusFlags.PartialChain)
                    {
                        chain.ChainPolicy.ExtraStore.AddRange(chain.ChainElements.Cast<X509ChainElement>().Select((e) => e.Certificate).ToArray());
                        isValid = chain.Build(new X509Certificate2(cert));
                    }
                    else if (status.Status == X509ChainStatusFlags.RevocationStatusUnknown)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Calculates an MD5 hash of the given input.
        /// </summary>
        /// <param name="input">The input to hash.</param>
        /// <returns>The resulting hash as a string.</returns>
        private static string CalculatePassword(string input)
        {
            // Ensure a valid input.
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // Calculate the MD5 hash.
            byte[] bytes;
            using (MD5 md5 = MD5.Create())
            {
                bytes = md5.ComputeHash(Encoding.Unicode.GetBytes(input));
            }

            // Convert the hash to string and return.
            return BitConverter.ToString(bytes);
        }

        /// <summary>
        /// Builds the basic authorization parameter from the update http method credentials.
        /// </summary>
        /// <returns>The basic authorization paramater, or null if no authorisation remains.</returns>
        private static string BuildBasicAuthorizationParameter()
        {
            // If there is no username set then nothing more to return.
            string username = ElteLix.Updater.Core.Configuration.Configuration.Default.UpdaterService().UpdateHttpMethodUsername;
            if (string.IsNullOrEmpty(username))
            {
                return null;
            }

            // Return the basic authorization parameter.
            string password = ElteLix.Updater.Core.Configuration.Configuration.Default.UpdaterService().UpdateHttpMethodPassword;
            return string.Format("Basic {0}", Convert.ToBase64String(Encoding.ASCII.GetBytes(
                string.Concat(username, ":", CalculatePassword(string.IsNullOrEmpty(password) ? username : password)))));
        }
    }
}
