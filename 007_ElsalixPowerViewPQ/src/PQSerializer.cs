/*
 * Writes and reads PQData as XML through a serializer taken from XmlSerializerCache, and can
 * validate an input file against the PQData schema before reading it. Validation loads the schema
 * once into a static XmlSchemaSet shared by all instances, taking it from the first listed folder
 * that holds the schema file. XmlValidated reads the whole document with schema validation on;
 * ValidationError logs each problem and rethrows it, the read loop catches that, and the instance
 * field ValidationSuccess carries the result back. XmlDeserialize returns null when validation
 * fails, while XmlDeserializeUnsafe reads without validating.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Performs serialization and deserialization of PQ records
    /// </summary>
    public class PQSerializer : IPQSerializer<PQData>
    {
        // Paths searched in order for the xml schema.
        private readonly string[] pqDataSchemaPossiblePaths = new string[] {@"V:\PowerView\software\trunk\Elsalix.PowerView.PQ", UserFolders.GetCommonAppDataPath() + @"XmlSchema\v1.0"};
        private const string pqDataSchemaFileName = "PQdata.xsd";
        private const string xmlSchemaUri = "http://tempuri.org/PQData.xsd";
        /// <summary>
        /// Set to true at the start of each XmlValidated call and cleared by ValidationError or by
        /// the read loop's catch.
        /// </summary>
        private bool ValidationSuccess;
        /// <summary>
        /// Static, so the loaded schema is shared by every instance and kept once it holds a
        /// schema.
        /// </summary>
        private static XmlSchemaSet schemaSet;

        #region IPQSerializer Members

        /// <summary>
        /// Serializes the specified PQ record in xml format
        /// </summary>
        /// <param name="fileName">The output file</param>
        /// <param name="pqData">The PQ record</param>
        public void XmlSerialize(String fileName, PQData pqData)
        {
            XmlSerializer mySerializer = XmlSerializerCache.GetInstance(typeof(PQData));
            // StreamWriter with only a path overwrites an existing file.
            using (TextWriter tw = new StreamWriter(fileName))
            {
                mySerializer.Serialize(tw, pqData);
            }
        }

        /// <summary>
        /// Deserializes the specified record in Xml format
        /// </summary>
        /// <param name="fileName">The input record</param>
        /// <returns>The deserialized record</returns>
        public PQData XmlDeserialize(String fileName)
        {
            Log.WriteLine(this, "Trying to validate Xml file " + fileName);

            // A FileNotFoundException from LoadShemaSet is not caught on this path and reaches the
            // caller.
            if (XmlValidated(fileName, typeof(PQData)))
            {
                Log.WriteLine(this, "Xml file Validated ok");
                return XmlDeserializeUnsafe(fileName);
            }
            else
            {
                Log.WriteLine("Xml validation error");
                return null;
            }
        }

        /// <summary>
        /// Deserializes the specified record in Xml format without prior validation
        /// </summary>
        /// <param name="fileName">The input record</param>
        /// <returns>The deserialized record</returns>
        public PQData XmlDeserializeUnsafe(String fileName)
        {
            PQData pqData = null;
            XmlSerializer mySerializer = XmlSerializerCache.GetInstance(typeof(PQData));
            using (TextReader tr = new StreamReader(fileName))
            {
                // Deserialization errors propagate from XmlSerializer as exceptions; no validation
                // runs here.
                pqData = (PQData)mySerializer.Deserialize(tr);
            }
            return pqData;
        }

        #endregion

        public bool XmlValidated(String fileName, Type type)
        {
            LoadShemaSet();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas = schemaSet;
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationError);
           
            // Reset before reading so a failure from an earlier call does not carry over.
            ValidationSuccess = true;
            using (XmlReader r = XmlReader.Create(fileName, settings))
            {
                
                // Reading to the end makes the validating reader check every node; an exception
                // thrown by ValidationError, or from malformed XML, ends the loop here and marks
                // failure.
                try
                {
                    while (r.Read());
                }
                catch
                {
                    ValidationSuccess = false;
                }
            }

            // Delegate removal matches by target and method, so this new delegate detaches the one
            // added above.
            settings.ValidationEventHandler -= new ValidationEventHandler(ValidationError);

            return ValidationSuccess;
        }

        private void LoadShemaSet()
        {
            // An empty set is reloaded as well, so a failed earlier load is retried on the next
            // call.
            if (schemaSet == null || schemaSet.Count == 0)
            {
                schemaSet = new XmlSchemaSet();
                foreach (string p in pqDataSchemaPossiblePaths)
                {
                    string schemaFile;
                    // Adds a separator only when needed: "dir" becomes "dir\PQdata.xsd", "dir\"
                    // becomes "dir\PQdata.xsd", and an empty path yields the bare file name.
                    if (p.EndsWith("\\") || p == "")
                    {
                        schemaFile = p + pqDataSchemaFileName;
                    }
                    else
                    {
                        schemaFile = p + "\\" + pqDataSchemaFileName;    
                    }

                    Log.WriteLine(this, schemaFile);
                    if (File.Exists(schemaFile))
                    {
                        Log.WriteLine(this, "Found Xml schema at " + schemaFile);
                        schemaSet.Add(xmlSchemaUri, schemaFile);
                        // Only the first existing schema file is added; later paths are not
                        // checked.
                        break;
                    }
                }

                if (schemaSet.Count ==0)
                {
                    // throw file not found if schema cannot be located.
                    throw new FileNotFoundException("Could not find XML schema definition");
                }
            }
        }

        void ValidationError(object sender, ValidationEventArgs e)
        {
            // Errors clear ValidationSuccess; warnings are only logged here.
            if (e.Severity == XmlSeverityType.Warning)
            {
                Log.WriteLine("XML Validation Warning: " + e.Message);
            }
            else if (e.Severity == XmlSeverityType.Error)
            {
                Log.WriteLine("XML Validation Fatal Error: " + e.Message);
                Log.WriteLine("Exception: " + e.Exception.Message+ "\n" + e.Exception.InnerException);
                ValidationSuccess = false;
             }

            // Rethrown for warnings as well as errors, so a warning also stops the read in
            // XmlValidated and makes it return false.
            throw e.Exception;
             
        }

    }
}
