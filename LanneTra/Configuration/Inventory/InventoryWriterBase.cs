/*
 * Builds an XmlDocument as a tree of nested containers tracked on a stack, whose top is the
 * element that receives new children. Derived writers start and end containers in matching pairs
 * and add leaves to the current container. Namespaced attributes get a short prefix that is
 * declared on the root tag set through WriteXmlnsAttributes, so that tag must be set before the
 * first namespaced attribute. Every node insert or change also feeds element names, attributes and
 * text into the MurMurHashCalculator through document events, and GetFinalDocument pairs the
 * document with a hash computed by InventoryUtil.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    internal abstract class InventoryWriterBase
    {
        private readonly XmlDocument document;
        private readonly MurMurHashCalculator hashCalculator;    
        /// <summary>
        /// Open containers, innermost on top; the stack is empty until the first StartContainer,
        /// whose element becomes the document element.
        /// </summary>
        private readonly Stack<XmlNode> roots;
        private XmlElement rootTag;
        /// <summary>
        /// Namespaces that already have a prefix, in the order they were added; searched linearly
        /// by name and by prefix.
        /// </summary>
        private readonly List<TagAttributeNamespace> knownNamespaces;
        private readonly XmlNamespaceManager namespaceManager;

        protected readonly string FormatVersion = "1.0";

        protected InventoryWriterBase()
        {
            this.knownNamespaces = new List<TagAttributeNamespace>();
            this.document = new XmlDocument();
            // Both events go to one handler, so changed nodes are fed to the hash calculator
            // again, as well as new ones.
            this.document.NodeInserted += this.DocumentNodeHandler;
            this.document.NodeChanged += this.DocumentNodeHandler;
            this.namespaceManager = new XmlNamespaceManager(this.document.NameTable);
            this.hashCalculator = new MurMurHashCalculator();
            this.roots = new Stack<XmlNode>();
        }

        protected void WriteXmlnsAttributes(XmlElement rootTag)
        {
            this.rootTag = rootTag;
        }

        /// <summary>
        /// With insertFirst, the node goes before the parent's existing first child, and an empty
        /// parent simply gets it appended. Either way the node then becomes the current container.
        /// </summary>
        protected void StartContainer(XmlElement node, bool insertFirst = false)
        {
            if (this.roots.Count > 0)
            {
                var parentNode = this.roots.Peek();

                if (insertFirst && parentNode.FirstChild != null)
                    parentNode.InsertBefore(node, parentNode.FirstChild);
                else
                    parentNode.AppendChild(node);

                this.roots.Push(node);
            }
            else
            {
                this.document.AppendChild(node);
                this.roots.Push(node);
            }
        }

        /// <summary>
        /// Debug.Assert checks that the closed tag is the current container in debug builds only;
        /// release builds pop without checking.
        /// </summary>
        protected void EndContainer(string tagName)
        {
            Debug.Assert(this.roots.Peek().Name == tagName, "this.roots.Peek().Name == '" + tagName + "'");
            this.roots.Pop();
        }

        protected XmlElement CreateElement(string name) => document.CreateElement(name);

        protected XmlAttribute CreateAttribute(string name) => document.CreateAttribute(name);

        /// <summary>
        /// A non-blank namespace is registered or reused with a prefix, and the attribute is
        /// created with that prefix; a null or blank namespace gives a plain attribute. Exceptions
        /// are printed to the console and rethrown unchanged.
        /// </summary>
        protected XmlAttribute CreateAttribute(string attributeName, string attributeNamespace)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(attributeNamespace))
                {
                    var attrNsPrefix = EnsureAttributeNamespace(attributeNamespace);
                    if (string.IsNullOrEmpty(attrNsPrefix))
                        return document.CreateAttribute(attributeName, attributeNamespace);
                    return document.CreateAttribute(attrNsPrefix, attributeName, attributeNamespace);
                }
                return document.CreateAttribute(attributeName);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
                throw;
            }
        }

        /// <summary>
        /// Adds a leaf to the current container without making it current; with no container open,
        /// Stack.Peek throws InvalidOperationException.
        /// </summary>
        protected void AppendChild(XmlElement child) => this.roots.Peek().AppendChild(child);

        public RichXmlDocument GetFinalDocument() => new RichXmlDocument(this.document, InventoryUtil.CalculateHash(this.document));

        /// <summary>
        /// The prefix is the first character of the namespace, with 1, 2 and so on appended until
        /// it is unused. For example, urn:a gets u, then urn:b finds u taken and gets u1. The xmlns
        /// declaration is appended to rootTag, so a null rootTag throws here.
        /// </summary>
        private string EnsureAttributeNamespace(string attributeNamespaceName)
        {
            // Есть такой namespace уже в списке известных?
            var knownNamespace = this.knownNamespaces.FirstOrDefault(n => n.Name.Equals(attributeNamespaceName, StringComparison.Ordinal));
            if (knownNamespace != null)
                return knownNamespace.Prefix;

            // Вычисляем префикс
            string attrNsPrefix = attributeNamespaceName.Substring(0, 1);
            var id = attrNsPrefix;
            int idSuffix = 1;
            while (this.knownNamespaces.Any(n => n.Prefix.Equals(id, StringComparison.Ordinal)))
                id = attrNsPrefix + (idSuffix++).ToString();

            // Определили Id, добавляем его в корневой тэг
            // Создаем неймспейс и регистрируем его в менеджере
            var ns = new TagAttributeNamespace(attributeNamespaceName, id);
            this.knownNamespaces.Add(new TagAttributeNamespace(attributeNamespaceName, id));
            this.namespaceManager.AddNamespace(ns.Prefix, ns.Name);

            // Создаем атрибут xmlns:id=""
            XmlAttribute attrNamespace = this.document.CreateAttribute("xmlns:" + ns.Prefix);
            attrNamespace.Value = ns.Name;
            this.rootTag.Attributes.Append(attrNamespace);

            return ns.Prefix;
        }

        /// <summary>
        /// Walks the subtree of the inserted or changed node depth-first; children are pushed last
        /// to first so they pop in document order. It writes element names, each attribute's name
        /// and value, and the text or CDATA value of leaf nodes.
        /// </summary>
        private void DocumentNodeHandler(object src, XmlNodeChangedEventArgs args)
        {
            // Рекурсивно обходим все тэги и атрибуты под Node
            var stack = new Stack<XmlNode>();
            stack.Push(args.Node);

            while (stack.Count > 0)
            {
                var node = stack.Pop();

                // считываем данные тэга и атрибутов

                if (node is XmlElement)
                {
                    this.hashCalculator.Write(node.Name);

                    var attrs = ((XmlElement)node).Attributes;
                    foreach (XmlAttribute attr in attrs)
                    {
                        this.hashCalculator.Write(attr.Name);
                        this.hashCalculator.Write(attr.Value);
                    }
                }

                if (node.HasChildNodes)
                {
                    var child = node.LastChild;
                    stack.Push(child);

                    while ((child = child.PreviousSibling) != null)
                    {
                        stack.Push(child);
                    }
                }
                else
                {
                    // читаем текст и данные

                    if (node is XmlText)
                    {
                        if (node.Value != null)
                        {
                            this.hashCalculator.Write(node.Value);
                        }
                    }
                    else if (node is XmlCDataSection)
                    {
                        var cdata = (node as XmlCDataSection).Value;
                        this.hashCalculator.Write(cdata);
                    }
                }
            }
        }
    }
}
