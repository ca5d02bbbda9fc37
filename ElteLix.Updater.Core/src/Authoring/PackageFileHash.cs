/*
 * Builds, signs, verifies and reads checksum manifests, which are XML documents listing each
 * package file's path with a hash of its content. CreateManifest produces the document and
 * SignManifest appends an enveloped XML digital signature. LoadManifest reads a file back and
 * refuses it unless VerifySignedManifest accepts the signature, then returns path and hash pairs.
 * ComputeFilesHashes yields pairs with the same SHA-256 and Base64 defaults.
 * PackageFileHashComparer matches pairs by path ignoring case and by exact hash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using NuGet;
using ElteLix.Updater.Core.Cryptography;
using ElteLix.Updater.Core.Encryption;

namespace ElteLix.Updater.Core.Authoring
{
    /// <summary>
    /// Holds one file's path and hash string, as read from a manifest or computed from a package
    /// file.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("File:{File}  Hash:{Hash}")]
    public class PackageFileHash
    {
        /// <summary>
        /// The parameterless constructor leaves both values null.
        /// </summary>
        public PackageFileHash()
        {
        }

        public PackageFileHash(string file, string hash)
        {
            File = file;
            Hash = hash;
        }

        internal string File { get; set; }

        internal string Hash { get; private set; }

        public override string ToString()
        {
            return String.Format("File:{0}  Hash:{1}", File, Hash);
        }
    }

    /// <summary>
    /// Two entries are equal when their paths match under invariant culture ignoring case and their
    /// hash strings match exactly; two references to the same object are always equal.
    /// </summary>
    internal class PackageFileHashComparer : IEqualityComparer<PackageFileHash>
    {
        public bool Equals(PackageFileHash x, PackageFileHash y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (ReferenceEquals(null, x))
                return false;
            if (ReferenceEquals(null, y))
                return false;

            return String.Compare(x.File, y.File, StringComparison.InvariantCultureIgnoreCase) == 0 &&
                   x.Hash.Equals(y.Hash);
        }

        public int GetHashCode(PackageFileHash obj)
        {
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.File) ^ obj.Hash.GetHashCode();
        }
    }

    public static class PackageFileHashManifest
    {
        public const string Files = "files";
        public const string File = "file";
        public const string HashAttribute = "hash";
        /// <summary>
        /// The default verification key is read from the executing assembly's strong name once, on
        /// first use, and reused afterwards.
        /// </summary>
        internal static readonly Lazy<AsymmetricAlgorithm> PublicKey = new Lazy<AsymmetricAlgorithm>(() => StrongNameKeyUtils.GetPublicKeyFromAssembly(Assembly.GetExecutingAssembly()));

        /// <summary>
        /// A null directory means the current working directory, so "C:\pkg" yields
        /// "C:\pkg\checksum.manifest".
        /// </summary>
        public static string ChecksumManifestFileName(string packageDirectory = null)
        {
            return Path.Combine(packageDirectory ?? Environment.CurrentDirectory, "checksum.manifest");
        }

        /// <summary>
        /// The defaults are SHA-256 and Base64, and the same algorithm instance hashes every file
        /// in turn.
        /// </summary>
        public static XmlDocument CreateManifest(this IEnumerable<IPackageFile> files, HashAlgorithm hashAlgorithm = null, Func<byte[], string> hashToString = null)
        {
            var ownedAlgorithm = hashAlgorithm == null ? new SHA256CryptoServiceProvider() : null;
            hashAlgorithm = hashAlgorithm ?? ownedAlgorithm;
            hashToString = hashToString ?? Convert.ToBase64String;

            var document = new XmlDocument();
            var filesList = document.CreateElement(Files);
            document.AppendChild(filesList);

            Func<IPackageFile, XmlAttribute> fileHashFn = file =>
            {
                var hash = document.CreateAttribute(HashAttribute);
                hash.Value = hashToString(file.ComputeHash(hashAlgorithm));

                return hash;
            };

            // Each file becomes a file element carrying a hash attribute, with its path in a CDATA
            // section so characters such as & need no escaping; an empty sequence gives a files
            // root with no children.
            using (ownedAlgorithm)
            foreach (var file in files)
            {
                var fileList = document.CreateElement(File);
                fileList.Attributes.Append(fileHashFn(file));
                fileList.AppendChild(document.CreateCDataSection(file.Path));
                filesList.AppendChild(fileList);
            }

            return document;
        }

        /// <summary>
        /// Signs the document in place and returns it. A null document gives null, and a null key
        /// returns the document unsigned, which VerifySignedManifest later rejects by throwing.
        /// </summary>
        public static XmlDocument SignManifest(this XmlDocument document, AsymmetricAlgorithm key)
        {
            if (ReferenceEquals(null, document))
                return null;
            if (ReferenceEquals(null, key))
                return document;

            // An empty Uri references the whole document, and the enveloped transform leaves the
            // Signature element out of the digest; without it, appending the signature would
            // change the signed content and verification would fail.
            var reference = new Reference {Uri = ""};
            var envelopedSignatureTransform = new XmlDsigEnvelopedSignatureTransform();
            reference.AddTransform(envelopedSignatureTransform);

            var signedXml = new SignedXml(document) {SigningKey = key};
            signedXml.AddReference(reference);

            signedXml.ComputeSignature();

            var xmlDigitalSignature = signedXml.GetXml();

            // The signature is imported into the document and appended as the last child of the
            // files root.
            document.DocumentElement.AppendChild(document.ImportNode(xmlDigitalSignature, true));
            return document;
        }

        /// <summary>
        /// Without a key, the assembly's public key is used; a null document returns false, while a
        /// document with no Signature element throws.
        /// </summary>
        public static bool VerifySignedManifest(this XmlDocument document, AsymmetricAlgorithm key = null)
        {
            if (ReferenceEquals(null, document))
                return false;

            if (ReferenceEquals(null, key))
                key = PublicKey.Value;

            var nsmgr = new XmlNamespaceManager(new NameTable());
            // The XPath needs a prefix bound to the XML-DSig namespace because the Signature
            // element lives in it, and only the first match is checked.
            nsmgr.AddNamespace("dsig", "http://www.w3.org/2000/09/xmldsig#");

            var signedXml = new SignedXml(document);
            XmlNode node = document.SelectSingleNode("//dsig:Signature", nsmgr);
            if (node == null)
                throw new InvalidOperationException("Signature missing from manifest file");
            signedXml.LoadXml((XmlElement) node);

            // True only if the digest of the referenced content and the signature value both check
            // out against the key.
            return signedXml.CheckSignature(key);
        }

        public static PackageFileHash[] LoadManifest(AsymmetricAlgorithm key = null)
        {
            return LoadManifest(ChecksumManifestFileName(), key);
        }

        /// <summary>
        /// A missing file and a failed signature both throw InvalidOperationException rather than
        /// returning an empty array.
        /// </summary>
        public static PackageFileHash[] LoadManifest(string checksumManifestFileName, AsymmetricAlgorithm key = null)
        {
            if (!System.IO.File.Exists(checksumManifestFileName))
            {
                throw new InvalidOperationException(String.Format("Checksum manifest file missing '{0}'", checksumManifestFileName));
            }
            var document = new XmlDocument();
            document.Load(checksumManifestFileName);

            if (document == null || !document.VerifySignedManifest(key))
            {
                throw new InvalidOperationException(string.Format("Checksum manifest file '{0}' is invalid or corrupt signature", checksumManifestFileName));
            }

            // Every file element anywhere is read: its text, which is the path from the CDATA
            // section, becomes File, and its hash attribute becomes Hash, or null when absent;
            // signature elements are not named file and are skipped.
            return document.SelectNodes(String.Format("//{0}", File))
                .OfType<XmlElement>()
                .Select(element => new PackageFileHash(element.InnerText, element.HasAttribute(HashAttribute) ? element.Attributes.GetNamedItem(HashAttribute).Value : null)).
                ToArray();
        }

        /// <summary>
        /// A null sequence gives an empty array; hashes use SHA-256 and Base64 like
        /// CreateManifest's defaults, so results can be compared with loaded entries through
        /// PackageFileHashComparer.
        /// </summary>
        public static PackageFileHash[] ComputeFilesHashes(this IEnumerable<IPackageFile> packageFiles)
        {
            if (ReferenceEquals(null, packageFiles))
                return new PackageFileHash[0];

            using (var hashAlgorithm = new SHA256CryptoServiceProvider())
            {
                return packageFiles.Select(file => new PackageFileHash(file.Path, Convert.ToBase64String(file.ComputeHash(hashAlgorithm)))).ToArray();
            }
        }
    }
}
