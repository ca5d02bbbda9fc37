using System;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security.Policy;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace ElteLix.Library
{
    /// <summary>
    /// Container for schema details.
    /// </summary>
    public class SchemaInfo
    {
        private String schemaFileName;
        private String schemaNameSpace;

        /// <summary>
        /// Initializes a new instance of the SchemaInfo class.
        /// </summary>
        public SchemaInfo(String schemaFileName, String schemaNameSpace)
        {
            this.schemaFileName = schemaFileName;
            this.schemaNameSpace = schemaNameSpace;
        }

        /// <summary>
        /// Initializes a new instance of the SchemaInfo class by reading the schema file's targetNamespace.
        /// </summary>
        public SchemaInfo(String schemaFileName)
        {
            this.schemaFileName = schemaFileName;
            var schemaData = new XmlDocument();
            schemaData.Load(schemaFileName);
            var attrib = schemaData.SelectSingleNode("/*").Attributes["targetNamespace"];
            if (attrib != null) this.schemaNameSpace = attrib.Value;
        }

        /// <summary>
        /// Gets the schema file.
        /// </summary>
        public String SchemaFileName { get { return (this.schemaFileName); } }

        /// <summary>
        /// Gets the schema's target namespace.
        /// </summary>
        public String SchemaNameSpace { get { return (this.schemaNameSpace); } }
    }

    /// <summary>
    /// Provides some extra XML capabilities.
    /// </summary>
    public static class XmlOperations
    {
        /// <summary>
        /// Compares the two xml blocks.
        /// </summary>
        /// <param name="lhs">Left-hand side XML.</param>
        /// <param name="rhs">Right-hand side XML.</param>
        /// <returns>True if XML is the same.</returns>
        public static Boolean CompareXml(String lhs, String rhs)
        {
            return (CompareXml(CultureInfo.InvariantCulture, lhs, rhs));
        }

        /// <summary>
        /// Compares the two xml blocks.
        /// </summary>
        /// <param name="cultureInfo">The culture information</param>
        /// <param name="lhs">Left-hand side XML.</param>
        /// <param name="rhs">Right-hand side XML.</param>
        /// <returns>True if XML is the same.</returns>
        public static Boolean CompareXml(CultureInfo cultureInfo, String lhs, String rhs)
        {
            var xmlSettings = new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Auto, IgnoreProcessingInstructions = true, IgnoreWhitespace = true, CloseInput = true, ValidationFlags = XmlSchemaValidationFlags.None, ValidationType = ValidationType.None };

            using (var lhsReader = XmlTextReader.Create(new StringReader(lhs), xmlSettings))
            using (var rhsReader = XmlTextReader.Create(new StringReader(rhs), xmlSettings))
            {
                while (lhsReader.Read() && rhsReader.Read())
                {
                    if (lhsReader.NodeType != rhsReader.NodeType) return (false);
                    if (String.Compare(lhsReader.Name, rhsReader.Name, StringComparison.Ordinal) != 0) return (false);
                    if (String.Compare(lhsReader.LocalName, rhsReader.LocalName, StringComparison.Ordinal) != 0) return (false);
                    if (String.Compare(lhsReader.NamespaceURI, rhsReader.NamespaceURI, StringComparison.Ordinal) != 0) return (false);
                    if (String.Compare(lhsReader.Value, rhsReader.Value, StringComparison.Ordinal) != 0) return (false);
                    if (lhsReader.AttributeCount != rhsReader.AttributeCount) return (false);

                    if (lhsReader.HasAttributes)
                    {
                        lhsReader.MoveToFirstAttribute();
                        rhsReader.MoveToFirstAttribute();
                        do
                        {
                            if (String.Compare(lhsReader.Name, rhsReader.Name, StringComparison.Ordinal) != 0) return (false);
                            if (String.Compare(lhsReader.LocalName, rhsReader.LocalName, StringComparison.Ordinal) != 0) return (false);
                            if (String.Compare(lhsReader.NamespaceURI, rhsReader.NamespaceURI, StringComparison.Ordinal) != 0) return (false);
                            if (String.Compare(lhsReader.Value, rhsReader.Value, StringComparison.Ordinal) != 0) return (false);
                        }
                        while (lhsReader.MoveToNextAttribute() && rhsReader.MoveToNextAttribute());
                    }
                }
            }
            return (true);
        }

        /// <summary>
        /// Loads an XmlSchemaSet from the specified file.
        /// </summary>
        /// <param name="schemaFile">The absolute path to the file containing the XML Schema to load.</param>
        /// <returns>Returns the XmlSchemaSet containing the schema, or null of the schema is inaccessible for some reason.</returns>
        public static XmlSchemaSet LoadXmlSchema(string schemaFile)
        {
            if (string.IsNullOrEmpty(schemaFile) || !File.Exists(schemaFile)) return (null);
            var schemaSet = new XmlSchemaSet();
            schemaSet.Add(null, schemaFile);
            return (schemaSet);
        }

        /// <summary>
        /// Loads an XmlSchemaSet from the specified file.
        /// </summary>
        /// <param name="schema">A SchemaInfo containing the schema information.</param>
        /// <returns>Returns the XmlSchemaSet containing the schema, or null of the schema is inaccessible for some reason.</returns>
        public static XmlSchemaSet LoadXmlSchema(SchemaInfo schema)
        {
            return (schema == null ? null : LoadXmlSchema(schema.SchemaFileName));
        }

        /// <summary>
        /// Loads a set of XmlSchemas into an XmlSchemaSet.
        /// </summary>
        /// <param name="schemas">The list of files to include in the schema set.</param>
        /// <returns>Returns the XmlSchemaSet containing the schema</returns>
        public static XmlSchemaSet LoadXmlSchemas(SchemaInfo[] schemas)
        {
            if (schemas == null) return (null);
            var schemaSet = new XmlSchemaSet();
            foreach (var curSchema in schemas)
                schemaSet.Add(curSchema.SchemaNameSpace, curSchema.SchemaFileName);
            return (schemaSet);
        }

        /// <summary>
        /// Loads a set of XmlSchemas into an XmlSchemaSet.
        /// </summary>
        /// <param name="schemaFiles">The list of files to include in the schema set.</param>
        /// <returns>Returns the XmlSchemaSet containing the schema</returns>
        public static XmlSchemaSet LoadXmlSchemas(string[] schemaFiles)
        {
            if (schemaFiles == null) return (null);
            var schemaSet = new XmlSchemaSet();
            foreach (String curSchemaFile in schemaFiles)
            {
                var curSchema = new XmlSchema();
                var schReader = new XmlTextReader(curSchemaFile);
                curSchema = XmlSchema.Read(schReader, null);
                schemaSet.Add(curSchema);
            }
            return (schemaSet);
        }

        /// <summary>
        /// Signs an XmlDocument.
        /// </summary>
        /// <param name="document">The document to sign.</param>
        /// <param name="signingKey">The RSA key to use for signing.</param>
        /// <param name="modifyDocumentInPlace">If true then the source document will be modified, else a copy will be made of the document and signed instead.</param>
        /// <returns>Returns the signed version of the document or null if the document is unsigned.</returns>
        public static XmlDocument SignXmlDocument(XmlDocument document, AsymmetricAlgorithm signingKey, bool modifyDocumentInPlace)
        {
            if ((document == null) || (document.DocumentElement == null))
            {
                return (null);
            }
            var modifiedSourceDocument = modifyDocumentInPlace ? document : (XmlDocument)document.Clone();
            SignedXml signatureXml;
            if (document.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
            {
                signatureXml = new SignedXml(document.DocumentElement); // xml doc has xml declaration so drop down and sign from there
            }
            else
            {
                signatureXml = new SignedXml(document); // will include xml declaration when signing - which is kind of wrong
            }

            // Add the key to the SignedXml document
            signatureXml.SigningKey = signingKey;

            // Specify a canonicalization method
            signatureXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;

            // Create a reference to be signed
            var reference = new Reference() { Uri = "" };
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());

            // Add the reference to the SignedXml document
            signatureXml.AddReference(reference);

            // Compute the signature
            signatureXml.ComputeSignature();

            // Get the XML representation of the signature and save to the XMLDocument Object
            var signature = signatureXml.GetXml();
            modifiedSourceDocument.DocumentElement.AppendChild(modifiedSourceDocument.ImportNode(signature, true));

            return (modifiedSourceDocument);
        }

        /// <summary>
        /// Signs the xml file
        /// </summary>
        /// <param name="fileName">The path of the file to sign.</param>
        /// <param name="signingKey">The RSA key to use for signing.</param>
        /// <returns>Returns the signed version of the document or null if the document is unsigned.</returns>
        public static XmlDocument SignXmlFile(string fileName, AsymmetricAlgorithm signingKey)
        {
            var inXmlDocument = new XmlDocument();
            try
            {
                inXmlDocument.Load(fileName);
                return (SignXmlDocument(inXmlDocument, signingKey, true));
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            return (null);
        }

        ///<summary>
        /// Sign an XML string.
        /// </summary>
        ///<param name="xml">The Xml to sign.</param>
        ///<param name="signingKey">The RSA key to use for signing.</param>
        ///<returns>Returns the signed version of the document or null if the document is unsigned.</returns>
        public static XmlDocument SignXmlString(string xml, AsymmetricAlgorithm signingKey)
        {
            var inXmlDocument = new XmlDocument();
            inXmlDocument.LoadXml(xml);
            return (SignXmlDocument(inXmlDocument, signingKey, true));
        }

        /// <summary>
        /// Checks the supplied xml block against the given xml schema file.
        /// </summary>
        /// <param name="xml">The raw xml string.</param>
        /// <param name="schemaFileName">The path of the xml schema.</param>
        /// <returns>Returns the validated xml.</returns>
        public static XmlDocument ValidateXmlString(string xml, string schemaFileName)
        {
            var schema = new XmlSchemaSet();
            schema.Add(null, schemaFileName);
            return (ValidateXmlString(xml, schema));
        }

        /// <summary>
        /// Checks the supplied xml block against the given xml schema file.
        /// </summary>
        /// <param name="xml">The raw xml string.</param>
        /// <param name="schemaFileName">The path of the xml schema.</param>
        /// <param name="schemaNameSpace">The target namespace of the schema file to validate against.</param>
        /// <returns>Returns the validated xml.</returns>
        public static XmlDocument ValidateXmlString(string xml, string schemaFileName, string schemaNameSpace)
        {
            var schema = new XmlSchemaSet();
            schema.Add(schemaNameSpace, schemaFileName);
            return (ValidateXmlString(xml, schema));
        }

        /// <summary>
        /// Checks the supplied xml block against the given xml schema file.
        /// </summary>
        /// <param name="xml">The raw xml string.</param>
        /// <param name="schema">The schema to load.</param>
        /// <returns>Returns the validated xml.</returns>
        public static XmlDocument ValidateXmlString(string xml, SchemaInfo schema)
        {
            return (schema == null ? null : ValidateXmlString(xml, schema.SchemaFileName, schema.SchemaNameSpace));
        }

        /// <summary>
        /// Checks an xml block against a set of xml schemas.
        /// </summary>
        /// <param name="xml">The raw xml string.</param>
        /// <param name="schemas">An array of SchemaInfo containing the schemas to check against.</param>
        /// <returns>Returns the validated XML.</returns>
        public static XmlDocument ValidateXmlString(string xml, SchemaInfo[] schemas)
        {
            if (schemas == null) return (null);
            var schemaSet = new XmlSchemaSet();

            foreach (var schema in schemas)
                if (schema != null)
                    schemaSet.Add(schema.SchemaNameSpace, schema.SchemaFileName);

            return (ValidateXmlString(xml, schemaSet));
        }

        /// <summary>
        /// Checks an xml block against a set of xml schemas.
        /// </summary>
        /// <param name="xml">The raw xml string.</param>
        /// <param name="schemaFiles">An array of Strings containing the schemas to check against.</param>
        /// <returns>Returns the validated XML.</returns>
        public static XmlDocument ValidateXmlString(string xml, String[] schemaFiles)
        {
            return (ValidateXmlString(xml, LoadXmlSchemas(schemaFiles)));
        }

        /// <summary>
        /// Validates the specified xml block against the specified xml schema collection.
        /// </summary>
        /// <param name="xml">The raw xml to check.</param>
        /// <param name="schemaSet">The schema set to check against.</param>
        /// <returns>The raw xml that has been validated, or null if validation fails.</returns>
        public static XmlDocument ValidateXmlString(string xml, XmlSchemaSet schemaSet)
        {
            if (xml == null) return (null);

            var xmlDocument = new XmlDocument();
            using (TextReader xmlReader = new StringReader(xml))
            {
                try
                {
                    xmlDocument = ValidateXmlReader(XmlReader.Create(xmlReader), schemaSet);
                }
                catch (XmlException ex)
                {
                    Log.Write(ex);
                }
            }
            return (xmlDocument);
        }

        /// <summary>
        /// Validates the specified xml block against the specified xml schema.
        /// </summary>
        /// <param name="xml">The raw xml to check.</param>
        /// <param name="schema">The schema to check against.</param>
        /// <returns>The raw xml that has been validated, or null if validation fails.</returns>
        public static XmlDocument ValidateXmlString(string xml, XmlSchema schema)
        {
            var schemaSet = new XmlSchemaSet();
            schemaSet.Add(schema);

            return (ValidateXmlString(xml, schemaSet));
        }

        /// <summary>
        /// Validates the specified xml block against the specified xml schema.
        /// </summary>
        /// <param name="xml">The raw xml to check.</param>
        /// <param name="schemaContents">The file containing the schema.</param>
        /// <returns>The raw xml that has been validated, or null if validation fails.</returns>
        public static XmlDocument ValidateXmlStringAgainstSchemaContents(string xml, string schemaContents)
        {
            var schemaSet = new XmlSchemaSet();

            using (TextReader schemaReader = new StringReader(schemaContents))
            {
                var curSchema = XmlSchema.Read(schemaReader, null);
                schemaSet.Add(curSchema);
            }
            return (ValidateXmlString(xml, schemaSet));
        }

        /// <summary>
        /// Checks the supplied xml file against the given xml schema file.
        /// </summary>
        /// <param name="fileName">The path of the xml file.</param>
        /// <param name="schemaFileName">The path of the xml schema.</param>
        /// <param name="schemaNameSpace">The target namespace of the schema file to validate against.</param>
        /// <returns>Returns the validated xml.</returns>
        public static XmlDocument ValidateXmlFile(string fileName, string schemaFileName, string schemaNameSpace)
        {
            var schema = new XmlSchemaSet();
            schema.Add(schemaNameSpace, schemaFileName);

            return (ValidateXmlFile(fileName, schema));
        }

        /// <summary>
        /// Checks the supplied xml file against the given xml schema file.
        /// </summary>
        /// <param name="fileName">The path of the xml file to validate and open.</param>
        /// <param name="schemaFileName">The path of the xml schema.</param>
        /// <returns>Returns the validated xml.</returns>
        public static XmlDocument ValidateXmlFile(string fileName, string schemaFileName)
        {
            var schema = new XmlSchemaSet();
            schema.Add(null, schemaFileName);

            return (ValidateXmlFile(fileName, schema));
        }

        /// <summary>
        /// Checks the supplied xml file against the given xml schema file.
        /// </summary>
        /// <param name="fileName">The path of the xml file to validate.</param>
        /// <param name="schema">The schema to validate against.</param>
        /// <returns>Returns the validated xml.</returns>
        public static XmlDocument ValidateXmlFile(string fileName, SchemaInfo schema)
        {
            return (schema == null ? null : ValidateXmlFile(fileName, schema.SchemaFileName, schema.SchemaNameSpace));
        }

        /// <summary>
        /// Checks an xml file against a set of xml schemas.
        /// </summary>
        /// <param name="fileName">The path of the file to check.</param>
        /// <param name="schemas">An array of SchemaInfo containing the schemas to check against.</param>
        /// <returns>Returns the validated XML.</returns>
        public static XmlDocument ValidateXmlFile(string fileName, SchemaInfo[] schemas)
        {
            if (schemas == null) return (null);
            var schemaSet = new XmlSchemaSet();

            foreach (var schema in schemas)
                if (schema != null)
                    schemaSet.Add(schema.SchemaNameSpace, schema.SchemaFileName);

            return (ValidateXmlFile(fileName, schemaSet));
        }

        /// <summary>
        /// Checks an xml file against a set of xml schemas.
        /// </summary>
        /// <param name="fileName">The path of the file to check.</param>
        /// <param name="schemaFiles">An array of Strings containing the schemas to check against.</param>
        /// <returns>Returns the validated XML.</returns>
        public static XmlDocument ValidateXmlFile(string fileName, String[] schemaFiles)
        {
            return (ValidateXmlFile(fileName, LoadXmlSchemas(schemaFiles)));
        }

        /// <summary>
        /// Validates the specified xml file against the specified xml schema collection.
        /// </summary>
        /// <param name="fileName">The path of the file to check.</param>
        /// <param name="schemaSet">The schema set to check against.</param>
        /// <returns>The raw xml that has been validated, or null if validation fails.</returns>
        public static XmlDocument ValidateXmlFile(string fileName, XmlSchemaSet schemaSet)
        {
            if (string.IsNullOrEmpty(fileName)) return (null);
            XmlDocument xmlDocument = null;

            using (var xmlReader = new XmlTextReader(fileName))
            {
                xmlReader.XmlResolver = null;
                xmlDocument = ValidateXmlReader(xmlReader, schemaSet);
            }
            return (xmlDocument);
        }

        /// <summary>
        /// Validates the specified xml file against the specified xml schema.
        /// </summary>
        /// <param name="fileName">The path of the file to check.</param>
        /// <param name="schema">The schema to check against.</param>
        /// <returns>The raw xml that has been validated, or null if validation fails.</returns>
        public static XmlDocument ValidateXmlFile(string fileName, XmlSchema schema)
        {
            var schemaSet = new XmlSchemaSet();
            schemaSet.Add(schema);

            return (ValidateXmlFile(fileName, schemaSet));
        }

        /// <summary>
        /// Validates the specified xml file against the specified xml schema.
        /// </summary>
        /// <param name="fileName">The name of the file to read.</param>
        /// <param name="schemaContents">The file containing the schema.</param>
        /// <returns>The raw xml that has been validated, or null if validation fails.</returns>
        public static XmlDocument ValidateXmlFileAgainstSchemaContents(string fileName, string schemaContents)
        {
            var schemaSet = new XmlSchemaSet();

            using (TextReader schemaReader = new StringReader(schemaContents))
            {
                var curSchema = XmlSchema.Read(schemaReader, null);
                schemaSet.Add(curSchema);
            }
            return (ValidateXmlFile(fileName, schemaSet));
        }

        /// <summary>
        /// Validates the specified xml file against the specified xml schema collection.
        /// </summary>
        /// <param name="reader">The xml Reader.</param>
        /// <param name="schemaSet">The schemaSet to use to validate the xml documennt.</param>
        /// <returns>The raw xml that has been validated, or null if validation fails.</returns>
        public static XmlDocument ValidateXmlReader(XmlReader reader, XmlSchemaSet schemaSet)
        {
            var xmlDocument = new XmlDocument();
            var validatorSettings = new XmlReaderSettings() { ValidationType = ValidationType.Schema };

            string strValidationErrors = null;

            validatorSettings.ValidationEventHandler += delegate(object sender, ValidationEventArgs e)
            {
                switch (e.Severity)
                {
                    case XmlSeverityType.Error: strValidationErrors += "Error: " + e.Message + " at Line:Pos " + e.Exception.LineNumber + ":" + e.Exception.LinePosition + "\r\n"; break;
                    case XmlSeverityType.Warning: strValidationErrors += "Error: " + e.Message + " at Line:Pos " + e.Exception.LineNumber + ":" + e.Exception.LinePosition + "\r\n"; break;
                    default: strValidationErrors += strValidationErrors + e.Message + "\r\n"; break;
                }
            };

            validatorSettings.Schemas.Add(schemaSet);
            var validator = XmlReader.Create(reader, validatorSettings);

            try
            {
                xmlDocument.Load(validator);
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }

            return (xmlDocument.DocumentElement == null || strValidationErrors != null ? null : xmlDocument);
        }

        /// <summary>
        /// Verifies the signed xml.
        /// </summary>
        /// <param name="sourceXml">The Source XML object.</param>
        /// <param name="verifyingKey">The RSA key to verify the document with.</param>
        /// <param name="isSourceFileName">True then we need to load the xml from an external file.</param>
        /// <param name="document">If True then the document is populatedthe document.</param>
        /// <returns></returns>
        private static bool VerifySignedXml(string sourceXml, AsymmetricAlgorithm verifyingKey, bool isSourceFileName, out XmlDocument document)
        {
            document = null;
            try
            {
                var signedDocument = new XmlDocument();
                signedDocument.XmlResolver = null;

                // load the current xml data that may or may not have a signature
                if (isSourceFileName)
                    signedDocument.Load(sourceXml);
                else
                    signedDocument.LoadXml(sourceXml);

                // find the signature element in the signed xml
                var nodeList = signedDocument.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);

                if (nodeList.Count > 0)
                {
                    var signedXml = new SignedXml(signedDocument);
                    signedXml.LoadXml((XmlElement)nodeList[0]);

                    document = signedDocument;
                    return (signedXml.CheckSignature(verifyingKey));
                }
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            return (false);
        }

        /// <summary>
        /// Checks to see if the supplied XmlDocument has a signature and if so if it is signed correctly.
        /// </summary>
        /// <param name="document">The raw xml.</param>
        /// <returns>True if the signature is valid.</returns>
        public static Boolean VerifySignedXmlDocument(XmlDocument document)
        {
            return (VerifySignedXmlDocument(document, null));
        }

        /// <summary>
        /// Checks to see if the supplied XmlDocument has a signature and if so if it is signed correctly.
        /// </summary>
        /// <param name="document">The raw xml.</param>
        /// <param name="verifyingKey">The RSA key to verify the document with.</param>
        /// <returns>True if the signature is valid.</returns>
        public static Boolean VerifySignedXmlDocument(XmlDocument document, AsymmetricAlgorithm verifyingKey)
        {
            var ret = false;

            var xmlText = document.OuterXml;

            using (TextReader xmlReader = new StringReader(xmlText))
            {
                var signedDocument = new XmlDocument();

                // load the current xml data that may or may not have a signature
                signedDocument.Load(XmlReader.Create(xmlReader));

                // find the signature element in the signed xml
                var nodeList = signedDocument.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);

                if (nodeList.Count > 0)
                {
                    var signedXml = new SignedXml(signedDocument);
                    signedXml.LoadXml((XmlElement)nodeList[0]);
                    ret = signedXml.CheckSignature(verifyingKey);
                }
            }
            return (ret);
        }

        /// <summary>
        /// Checks to see if the supplied xml file has a signature and if so if it is signed correctly.
        /// </summary>
        /// <param name="fileName">The path to the file to check.</param>
        /// <returns>True if the signature is valid.</returns>
        public static Boolean VerifySignedXmlFile(string fileName)
        {
            XmlDocument document = null;
            return (VerifySignedXmlFile(fileName, null, out document));
        }

        /// <summary>
        /// Checks to see if the supplied xml file has a signature and if so if it is signed correctly.
        /// </summary>
        /// <param name="fileName">The path to the file to check.</param>
        /// <param name="document">The loaded XmlDocument.</param>
        /// <returns>True if the signature is valid.</returns>
        public static Boolean VerifySignedXmlFile(string fileName, out XmlDocument document)
        {
            return (VerifySignedXmlFile(fileName, null, out document));
        }

        /// <summary>
        /// Checks to see if the supplied xml file has a signature and if so if it is signed correctly.
        /// </summary>
        /// <param name="fileName">The path to the file to check.</param>
        /// <param name="verifyingKey">The RSA key to verify the document with.</param>
        /// <returns>True if the signature is valid.</returns>
        public static Boolean VerifySignedXmlFile(string fileName, AsymmetricAlgorithm verifyingKey)
        {
            XmlDocument document = null;
            return (VerifySignedXmlFile(fileName, verifyingKey, out document));
        }

        /// <summary>
        /// Checks to see if the supplied xml file has a signature and if so if it is signed correctly.
        /// </summary>
        /// <param name="fileName">The path to the file to check.</param>
        /// <param name="verifyingKey">The RSA key to verify the document with.</param>
        /// <param name="outXmlDocument">The verified document.</param>
        /// <returns>True if the signature is valid.</returns>
        public static Boolean VerifySignedXmlFile(string fileName, AsymmetricAlgorithm verifyingKey, out XmlDocument outXmlDocument)
        {
            var ret = false;

            outXmlDocument = null;

            if (File.Exists(fileName))
            {
                ret = VerifySignedXml(fileName, verifyingKey, true, out outXmlDocument);
            }
            else
            {
                Log.Write(new FileNotFoundException("VerifySignedXmlFile", fileName));
            }
            return (ret);
        }

        /// <summary>
        /// Verifies the signed XML.
        /// </summary>
        /// <param name="xml">The Xml block to verify.</param>
        /// <returns>True if the file signature is OK.</returns>
        public static Boolean VerifySignedXmlString(string xml)
        {
            XmlDocument document = null;
            return (VerifySignedXmlString(xml, null, out document));
        }

        /// <summary>
        /// Verifies the signed XML.
        /// </summary>
        /// <param name="xml">The Xml block to verify.</param>
        /// <param name="document">The loaded XmlDocument.</param>
        /// <returns>True if the file signature is OK.</returns>
        public static Boolean VerifySignedXmlString(string xml, out XmlDocument document)
        {
            return (VerifySignedXmlString(xml, null, out document));
        }

        /// <summary>
        /// Verifies the signed XML.
        /// </summary>
        /// <param name="xml">The Xml block to verify.</param>
        /// <param name="verifyingKey">The RSA key to verify the document with.</param>
        /// <returns>True if the file signature is OK.</returns>
        public static Boolean VerifySignedXmlString(string xml, AsymmetricAlgorithm verifyingKey)
        {
            XmlDocument document = null;
            return (VerifySignedXmlString(xml, verifyingKey, out document));
        }

        /// <summary>
        /// Verifies the signed XML.
        /// </summary>
        /// <param name="xml">The Xml block to verify.</param>
        /// <param name="verifyingKey">The RSA key to verify the document with.</param>
        /// <param name="document">The loaded xml block if the signature is ok.</param>
        /// <returns>True if the file signature is OK.</returns>
        public static Boolean VerifySignedXmlString(string xml, AsymmetricAlgorithm verifyingKey, out XmlDocument document)
        {
            return (VerifySignedXml(xml, verifyingKey, false, out document));
        }
    }
}
