/*
 * Keeps registered task-tree node descriptions in a name-keyed dictionary under a lock and exports
 * the user task tree as an XML stream. It also builds glossary page URLs from the appSettings base
 * address plus escaped name and path parameters, and opens them through the shell. A missing
 * address makes the void OpenGlossaryWebPage overload throw, while the bool overload and
 * GetUrlListByTaskNode report it instead.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LorreNor.GenericPlatform;
using LorreNor.Glossary;
using LorreNor.Uc.Infrastructure.Interface.Layout;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.CorLib.Uc.Infrastructure.Interface.Services
{
    /// <summary>
    /// Сервис интеграции с веб-глоссарием: хранит описания узлов деревьев задач, которые передают деревья оболочки,
    /// выгружает дерево пользовательских задач в XML и открывает страницу глоссария для узла во внешнем браузере.
    /// Адрес глоссария - appSettings "Glossary.Url"; страница узла - этот адрес с параметрами name, path и tree.
    /// </summary>
    internal sealed class UcGlossaryIntegrationService : IUcGlossaryIntegrationService
    {
        /// <summary>
        /// Параметр appSettings с адресом веб-глоссария.
        /// </summary>
        public const string GlossaryUrlSetting = "Glossary.Url";

        private const string UserTaskTreeName = "UserTaskTree";

        private readonly ServiceCollection services;
        /// <summary>
        /// Keys are ordinal, so tree names that differ only in case are separate entries. The
        /// dictionary itself is the lock object for every read and write.
        /// </summary>
        private readonly Dictionary<string, List<TreeNodeDescType>> trees = new Dictionary<string, List<TreeNodeDescType>>(StringComparer.Ordinal);

        public UcGlossaryIntegrationService(ServiceCollection services)
        {
            this.services = services ?? throw new ArgumentNullException(nameof(services));
        }

        /// <summary>
        /// Read from ConfigurationManager on every access, with no caching; a missing key gives
        /// null.
        /// </summary>
        private static string GlossaryUrl => ConfigurationManager.AppSettings[GlossaryUrlSetting];

        public void OpenGlossaryWebPage(string nodeName, string nodePath, UcTreeKind treeKind)
        {
            var baseUrl = GlossaryUrl;
            if (string.IsNullOrEmpty(baseUrl))
                throw new InvalidOperationException("Не задан адрес веб-глоссария (appSettings \"" + GlossaryUrlSetting + "\").");
            // If the base already has a query string, the parameters join with '&', otherwise they
            // start with '?'. Name "a b" and path "p/q" become name=a%20b&path=p%2Fq; the tree
            // kind is appended as its ToString text without escaping.
            var url = baseUrl + (baseUrl.Contains("?") ? "&" : "?")
                + "name=" + Uri.EscapeDataString(nodeName ?? string.Empty)
                + "&path=" + Uri.EscapeDataString(nodePath ?? string.Empty)
                + "&tree=" + treeKind;
            this.OpenUrlInExternalBrowser(url);
        }

        public bool OpenGlossaryWebPage(IUcNavigationTreeService navigationTreeService, out string infoMessage)
        {
            if (navigationTreeService == null) throw new ArgumentNullException(nameof(navigationTreeService));
            // Checked up front so that a missing address yields false and a message rather than
            // the exception from the other overload.
            if (string.IsNullOrEmpty(GlossaryUrl))
            {
                infoMessage = "Адрес веб-глоссария не задан в настройках приложения.";
                return false;
            }

            navigationTreeService.GetActiveNodeNameAndPath(out var nodeName, out var nodePath, out _, out var treeKind);
            // When no node is active or its name is empty, the result is reported through
            // infoMessage and no page is opened.
            if (string.IsNullOrEmpty(nodeName))
            {
                infoMessage = "Выберите задачу в дереве задач, чтобы открыть ее описание в глоссарии.";
                return false;
            }

            this.OpenGlossaryWebPage(nodeName, nodePath, treeKind);
            infoMessage = null;
            return true;
        }

        public Stream GetUserTaskTreeAsStream(bool domainExportSign, out int cnt)
        {
            List<TreeNodeDescType> nodes;
            // The list is copied under the lock and the XML is built outside it, so a concurrent
            // RegisterTreeNodeDescriptionList cannot change the nodes mid-export; an unregistered
            // tree yields an empty tree element.
            lock (this.trees)
                nodes = this.trees.TryGetValue(UserTaskTreeName, out var registered) ? registered.ToList() : new List<TreeNodeDescType>();

            // Nodes whose IsEmpty is true are dropped, and a null path becomes an empty attribute.
            // XElement ignores null content, so the domain attribute appears only when the flag is
            // set and Domain is non-null.
            var tree = new XElement("tree", new XAttribute("name", UserTaskTreeName),
                nodes.Where(n => !n.IsEmpty()).Select(n => new XElement("node",
                    new XAttribute("name", n.DisplayName),
                    new XAttribute("path", n.PathToNode ?? string.Empty),
                    domainExportSign && n.Domain != null ? new XAttribute("domain", n.Domain) : null)));
            cnt = tree.Elements("node").Count();
            var stream = new MemoryStream();
            tree.Save(stream);
            // The stream is rewound so the caller reads the XML from the start; it is returned
            // open.
            stream.Position = 0;
            return stream;
        }

        public bool SendTaskTreeToWebGlossarySite(IGenericCommunicationService communicationService, out int cnt, out string error)
        {
            cnt = 0;
            error = "Сервис веб-глоссария для приема дерева задач не подключен.";
            return false;
        }

        public bool CheckNeedSendTaskTree(IGenericCommunicationService communicationService) => false;

        public void RegisterTreeNodeDescriptionList(string treeName, List<TreeNodeDescType> treeNodeDescList)
        {
            if (string.IsNullOrEmpty(treeName)) throw new ArgumentNullException(nameof(treeName));
            if (treeNodeDescList == null) throw new ArgumentNullException(nameof(treeNodeDescList));
            lock (this.trees)
                this.trees[treeName] = treeNodeDescList.Distinct().ToList();
        }

        public bool IsRegisteredTreeNodeDescriptionList(string treeName)
        {
            lock (this.trees)
                return treeName != null && this.trees.ContainsKey(treeName);
        }

        /// <summary>
        /// True only once a list named UserTaskTree has been registered.
        /// </summary>
        public bool GetTreesReadySign() => this.IsRegisteredTreeNodeDescriptionList(UserTaskTreeName);

        public IList<GlossaryUrl> GetUrlListByTaskNode(IGenericCommunicationService communicationService, string taskPath, string taskName, out bool isError)
        {
            isError = string.IsNullOrEmpty(GlossaryUrl);
            if (isError)
                return new List<GlossaryUrl>();
            // Returns a single entry whose URL carries name and path but no tree parameter; with a
            // missing address, isError is true and the list is empty, not null.
            return new List<GlossaryUrl>
            {
                new GlossaryUrl
                {
                    Title = taskName,
                    Url = GlossaryUrl + (GlossaryUrl.Contains("?") ? "&" : "?") + "name=" + Uri.EscapeDataString(taskName ?? string.Empty) + "&path=" + Uri.EscapeDataString(taskPath ?? string.Empty),
                },
            };
        }

        public void OpenUrlInExternalBrowser(string url)
        {
            if (string.IsNullOrEmpty(url)) throw new ArgumentNullException(nameof(url));
            // UseShellExecute passes the URL to the shell, which opens it in the default browser;
            // without it, Process.Start would try to run the URL as an executable.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
