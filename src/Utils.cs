/*
 * Validates an XML document against one XSD and turns the outcome into a status code with position
 * details; the document comes either as a file path or as in-memory text. Both entry points get
 * their reader settings from Configure. They then load the whole input into a throwaway
 * XmlDocument only to push the validating reader to the end. The validation handler rethrows every
 * event, and the catch blocks map the exception to 0, -100, -200 or -300.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace XmlValidator
{
    public static class Utils
    {
        /// <summary>
        /// The codes are 0 for valid, -100 when the document breaks the schema, -200 when the
        /// schema itself fails, and -300 for anything else, which sets only Message.
        /// </summary>
        public struct ValidationResult
        {
            public int StatusCode;
            public int LineNumber;
            public int LinePosition;
            public string Message;
            public string SourceUri;
        }

        public static ValidationResult ValidateFilePath(string xml_file_path, string xsd_file_uri)
        {
            try
            {
                // Blank input is turned into a FileNotFoundException, so it reports -300 with that
                // exception's default message.
                if (string.IsNullOrWhiteSpace(xml_file_path) || string.IsNullOrWhiteSpace(xsd_file_uri))
                {
                    throw new FileNotFoundException();
                }

                // Configure runs inside the try, so a relative XSD path that Uri rejects ends as
                // -300 and a broken schema ends as -200.
                using (var reader = XmlReader.Create(xml_file_path, Configure(new Uri(xsd_file_uri))))
                {
                    var document = new XmlDocument();
                    document.Load(reader);
                }
                return new ValidationResult { StatusCode = 0 };
            }
            catch (XmlSchemaValidationException ex)
            {
                // This catch must stay ahead of the XmlSchemaException catch, because
                // XmlSchemaValidationException derives from it and would otherwise be reported as
                // -200.
                return new ValidationResult
                {
                    StatusCode = -100,
                    LineNumber = ex.LineNumber,
                    LinePosition = ex.LinePosition,
                    Message = ex.Message,
                    SourceUri = ex.SourceUri
                };
            }
            catch (XmlSchemaException ex)
            {
                return new ValidationResult
                {
                    StatusCode = -200,
                    LineNumber = ex.LineNumber,
                    LinePosition = ex.LinePosition,
                    Message = ex.Message,
                    SourceUri = ex.SourceUri
                };
            }
            catch (Exception ex)
            {
                // Malformed XML raises XmlException, which is not a schema exception, so it lands
                // here without line information.
                return new ValidationResult { StatusCode = -300, Message = ex.Message };
            }
        }

        public static ValidationResult ValidateFileContent(string xml_file_content, string xsd_file_uri)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(xml_file_content) || string.IsNullOrWhiteSpace(xsd_file_uri))
                {
                    throw new FileNotFoundException();
                }
                using (var textReader = new StringReader(xml_file_content))
                using (var reader = XmlReader.Create(textReader, Configure(new Uri(xsd_file_uri))))
                {
                    var document = new XmlDocument();
                    document.Load(reader);
                }
                return new ValidationResult { StatusCode = 0 };
            }
            catch (XmlSchemaValidationException ex)
            {
                return new ValidationResult
                {
                    StatusCode = -100,
                    LineNumber = ex.LineNumber,
                    LinePosition = ex.LinePosition,
                    Message = ex.Message,
                    SourceUri = ex.SourceUri
                };
            }
            catch (XmlSchemaException ex)
            {
                return new ValidationResult
                {
                    StatusCode = -200,
                    LineNumber = ex.LineNumber,
                    LinePosition = ex.LinePosition,
                    Message = ex.Message,
                    SourceUri = ex.SourceUri
                };
            }
            catch (Exception ex)
            {
                return new ValidationResult { StatusCode = -300, Message = ex.Message };
            }
        }

        private static XmlReaderSettings Configure(Uri xsd_uri)
        {
            var settings = new XmlReaderSettings();
            settings.Schemas.Add(null, xsd_uri.IsFile ? xsd_uri.LocalPath : xsd_uri.AbsoluteUri);
            settings.ValidationType = ValidationType.Schema;
            // Without this flag warnings never reach the handler; with it they stop validation
            // just as errors do.
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationEventHandler += _validationEventHandler;
            settings.Schemas.Compile();
            return settings;
        }

        private static void _validationEventHandler(object sender, ValidationEventArgs e)
        {
            switch (e.Severity)
            {
                case XmlSeverityType.Error:
                    break;
                case XmlSeverityType.Warning:
                    break;
            }

            // Both severities leave the switch and reach this throw, so validation stops at the
            // first event of either kind.
            throw e.Exception;
        }
    }
}
