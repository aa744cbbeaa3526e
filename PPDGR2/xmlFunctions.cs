/*
 * Validates XML against an XSD schema in three ways, each returning a bool and describing problems
 * in errDesc. The public stream overload and the private path overload stop at the first error the
 * reader throws and record its message with line and position. The private overload that takes a
 * schema stream loads the whole document, gathers every validation event through a callback, and
 * lists them with their XPath and XML. GetXPath and ErrorCheckXML serve only that last overload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace PPDGR2
{
    public static class xmlFunctions
    {
        public static bool CheckXmlFile(Stream FileForCheck, string pathFileXsd, out string errDesc)
        {
            // Starts empty. The result is true only if no catch writes to it, so any recorded
            // error turns the result false.
            errDesc = string.Empty;
            try
            {
                //CheckXSD
                XmlSchemaSet sc = new XmlSchemaSet();
                // Loads the schema from the given path. A missing or unreadable schema file throws
                // an exception other than the two XML ones, and the last catch reports it.
                sc.Add("", pathFileXsd);

                //Устанавливаем параметры для Reader
                XmlReaderSettings settings = new XmlReaderSettings();
                // Schema validation makes the reader throw XmlSchemaValidationException at the
                // first invalid node; without it, only well-formedness would be checked.
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = sc;

                //Создаем Reader
                using (var reader = XmlReader.Create(FileForCheck, settings))
                {
                    while (reader.Read()) ;// check all
                }
            }
            catch (XmlSchemaValidationException ex)
            {
                errDesc += $"{ex.Message}, (строка {ex.LineNumber} позиция {ex.LinePosition})";
            }
            catch (XmlException ex)
            {
                errDesc += $"{ex.Message}, (строка {ex.LineNumber} позиция {ex.LinePosition})";
            }
            catch (Exception ex)
            {
                // Any other failure, such as an unreadable stream, stores the full exception text,
                // including the stack trace.
                errDesc = ex.ToString();
            }
            return string.IsNullOrEmpty(errDesc);
        }

        /// <summary>
        /// Path-based counterpart of the public overload. It has no general catch, so I/O errors
        /// such as a missing file reach the caller instead of producing false.
        /// </summary>
        private static bool CheckXmlFile(string pathFileForCheck, string pathFileXsd, out string errDesc)
        {
            errDesc = string.Empty;
            try
            {
                //CheckXSD
                XmlSchemaSet sc = new XmlSchemaSet();
                sc.Add("", pathFileXsd);

                //Устанавливаем параметры для Reader
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = sc;

                //Создаем Reader
                using (XmlReader reader = XmlReader.Create(pathFileForCheck, settings))
                {
                    while (reader.Read()) ;// check all
                }
            }
            catch (XmlSchemaValidationException ex)
            {
                errDesc += $"{ex.Message}, (строка {ex.LineNumber} позиция {ex.LinePosition})";
            }
            catch (XmlException ex)
            {
                errDesc += $"{ex.Message}, (строка {ex.LineNumber} позиция {ex.LinePosition})";
            }
            return string.IsNullOrEmpty(errDesc);
        }

        /// <summary>
        /// Holds the details of one validation event collected by the schema-stream overload.
        /// </summary>
        internal class ErrorCheckXML
        {
            public string ErrorMessage { get; set; }
            public string XPathError { get; set; }
            public string OuterXml { get; set; }
            public XmlSeverityType Severity { get; set; }
            public string NameElement { get; set; }
            public string TypeElement { get; set; }
            public string ShortErrorMessage { get; set; }
            public string ValueElenemt { get; set; }
            public ErrorCheckXML()
            { }
        }
        /// <summary>
        /// Builds a slash-separated path of element names from the root; for example, a node C
        /// under B under root A gives A/B/C. There are no position indices, so siblings with the
        /// same name get the same path.
        /// </summary>
        private static string GetXPath(XmlNode xmlNode)
        {
            if (xmlNode == null || xmlNode is XmlDocument) return string.Empty;

            if (xmlNode.ParentNode == null || xmlNode.ParentNode is XmlDocument) return xmlNode.Name;

            return $"{GetXPath(xmlNode.ParentNode)}/{xmlNode.Name}";
        }

        /// <summary>
        /// Loads the whole document first, so malformed XML fails in Load and its message becomes
        /// errDesc before any schema check.
        /// </summary>
        private static bool CheckXmlFile(Stream FileForCheck, Stream Xsd, out string errDesc)
        {
            List<ErrorCheckXML> listErrorXMLNew = new List<ErrorCheckXML>();
            errDesc = "";
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(FileForCheck);
                var nav = xml.CreateNavigator();

                // A null schema stream leads to the fixed message below, so the result is false
                // rather than a pass.
                if (Xsd != null) //Если схема есть
                {
                    var xsdXml = XmlReader.Create(Xsd);
                    var xmlSchemaSet = new XmlSchemaSet();
                    xmlSchemaSet.Add("", xsdXml);

                    // With a handler, CheckValidity passes each event to it instead of throwing,
                    // so all problems are gathered in one pass. Every event is added, whatever its
                    // severity.
                    nav.CheckValidity(xmlSchemaSet, (sender, e) =>
                    {
                        ErrorCheckXML errorCheck = new ErrorCheckXML();
                        var ex = e.Exception;
                        XmlSchemaValidationException xmlSchemaValidationException = (XmlSchemaValidationException)ex;
                        var innerXmlSchemaException = ex;
                        // The inner exception's message, when present, is kept as the shorter text
                        // that the report prefers.
                        if (innerXmlSchemaException.InnerException != null)
                        {
                            errorCheck.ShortErrorMessage = innerXmlSchemaException.InnerException.Message;
                        }

                        // For an attribute, the path ends in /@name on its owner element; for
                        // example, attribute id on A/B gives A/B/@id. The owner element's XML is
                        // shown.
                        if (xmlSchemaValidationException.SourceObject is XmlAttribute sourceAttribute)
                        {
                            errorCheck.XPathError = $"{GetXPath(sourceAttribute.OwnerElement)}/@{sourceAttribute.Name}";
                            errorCheck.OuterXml = sourceAttribute.OwnerElement.OuterXml;
                            errorCheck.NameElement = sourceAttribute.Name;
                            errorCheck.ValueElenemt = sourceAttribute.Value;
                            errorCheck.TypeElement = "Attribute";
                        }

                        else
                        {
                            // Any other source is treated as a node. Its path joins the parent's
                            // path and its own name, and for an element its Value is null.
                            XmlNode sourceNode = (XmlNode)xmlSchemaValidationException.SourceObject;
                            errorCheck.XPathError = $"{GetXPath(sourceNode.ParentNode)}/{sourceNode.Name}";
                            errorCheck.OuterXml = sourceNode.OuterXml;
                            errorCheck.NameElement = sourceNode.Name;
                            errorCheck.ValueElenemt = sourceNode.Value;
                            errorCheck.TypeElement = "Element";
                        }
                        errorCheck.Severity = e.Severity;
                        errorCheck.ErrorMessage = e.Message;

                        listErrorXMLNew.Add(errorCheck);

                    });
                    // Each error becomes a numbered line ending in a newline; for example, two
                    // errors give lines starting with 1.[ and 2.[.
                    if (listErrorXMLNew.Count > 0) //Если есть ошибки
                    {
                        string stringErrorNew = string.Empty;
                        int i = 1;
                        foreach (ErrorCheckXML item in listErrorXMLNew)
                        {
                            stringErrorNew += $"{i}.[{(string.IsNullOrEmpty(item.ShortErrorMessage) ? item.ErrorMessage : item.ShortErrorMessage)}]. Расположение элемента [{item.XPathError}]. XML данные [{item.OuterXml}]\n";
                            i++;
                        }
                        errDesc = stringErrorNew;
                    }
                }
                else errDesc = "XSD схема не найдена";
            }
            catch (Exception ex)
            {
                // Any exception replaces errDesc with its message, and the method returns false.
                errDesc = ex.Message;
            }
            return string.IsNullOrEmpty(errDesc);
        }
    }
}
