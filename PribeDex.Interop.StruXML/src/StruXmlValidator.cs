using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Resources;
using System.Reflection;

namespace PribeDex.Interop.StruXml
{
    /// <summary>
    /// Object that validates an xml stream against the StruXML schemas.
    /// </summary>
    public class StruXmlValidator
    {
        /// <summary>
        /// Method to validate a xml reader against the StruXml schema.
        /// </summary>
        /// <param name="documentToValidate">The xml reader containing a StruXML document to be validated.</param>
        public void Validate(XmlReader documentToValidate)
        {
            // All three schemas go into one set, so the document is checked against them together.
            XmlSchemaSet schemaSet = new XmlSchemaSet();

            // Load pribedex.xsd
            using (Stream xsd = Assembly.GetExecutingAssembly().GetManifestResourceStream("PribeDex.Interop.StruXml.Data.pribedex.xsd"))
            {
                // A null stream means the name does not match an embedded resource; it must follow
                // the assembly's default namespace and folder exactly.
                if (xsd == null)
                    throw new MissingManifestResourceException("Could not load schema.");

                using (XmlReader schemaFile = XmlReader.Create(new StreamReader(xsd)))
                    schemaSet.Add(XmlSchema.Read(schemaFile, ValidationEventHandler));
            }

            // Load pribedexrequest.xsd
            using (Stream xsd = Assembly.GetExecutingAssembly().GetManifestResourceStream("PribeDex.Interop.StruXml.Data.pribedexrequest.xsd"))
            {
                if (xsd == null)
                    throw new MissingManifestResourceException("Could not load schema.");
                
                using (XmlReader schemaFile = XmlReader.Create(new StreamReader(xsd)))
                    schemaSet.Add(XmlSchema.Read(schemaFile, ValidationEventHandler));
            }

            // Load pribedextypes.xsd
            using (Stream xsd = Assembly.GetExecutingAssembly().GetManifestResourceStream("PribeDex.Interop.StruXml.Data.pribedextypes.xsd"))
            {
                if (xsd == null)
                    throw new MissingManifestResourceException("Could not load schema.");

                using (XmlReader schemaFile = XmlReader.Create(new StreamReader(xsd)))
                    schemaSet.Add(XmlSchema.Read(schemaFile, ValidationEventHandler));
            }

            // Build XmlReaderSettings with all the schemas
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas = schemaSet;
            // ProcessIdentityConstraints makes the reader check key, unique and keyref rules
            // across the whole document, not just each element's shape.
            settings.ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings | XmlSchemaValidationFlags.ProcessIdentityConstraints;
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);

            // Read XmlReader with above settings to validate against the schemas
            using (XmlReader reader = XmlReader.Create(documentToValidate, settings))
            {
                // Reading to the end is what runs the validation; nothing is kept, and any schema
                // error is thrown from the handler during Read.
                while (reader.Read())
                { }
            }
        }

        /// <summary>
        /// Internal validation event handler.
        /// </summary>
        /// <param name="sender">The sender (unused).</param>
        /// <param name="args">Event arguments.</param>
        private static void ValidationEventHandler(object sender, ValidationEventArgs args)
        {
            // Only errors throw. Warnings are reported because of the flags but are dropped here,
            // so a document with only warnings passes.
            if (args.Severity == XmlSeverityType.Error)
                throw args.Exception;
        }
    }
}
