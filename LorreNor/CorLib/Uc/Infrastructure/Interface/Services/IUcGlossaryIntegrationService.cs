/*
 * Declares the contract between the navigation trees and a web glossary: opening a glossary page
 * for a tree node, exporting the user's task tree as a stream and sending it through a
 * communication service, registering node description lists per tree name, and fetching glossary
 * URLs for a task node.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using LorreNor.Uc;
using LorreNor.Glossary;
using LorreNor.GenericPlatform;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Layout;


namespace LorreNor.CorLib.Uc.Infrastructure.Interface.Services
{
    internal interface IUcGlossaryIntegrationService
    {
        void OpenGlossaryWebPage(string nodeName, string nodePath, UcTreeKind treeKind);

        /// <summary>
        /// Takes the navigation tree service instead of an explicit node name, path and tree kind,
        /// and reports its outcome as a bool plus infoMessage.
        /// </summary>
        bool OpenGlossaryWebPage(IUcNavigationTreeService navigationTreeService, out string infoMessage);

        Stream GetUserTaskTreeAsStream(bool domainExportSign, out int cnt);

        /// <summary>
        /// A false result comes with error text; cnt is returned alongside.
        /// </summary>
        bool SendTaskTreeToWebGlossarySite(IGenericCommunicationService communicationService, out int cnt, out string error);

        bool CheckNeedSendTaskTree(IGenericCommunicationService communicationService);

        /// <summary>
        /// Description lists are keyed by tree name, which IsRegisteredTreeNodeDescriptionList
        /// checks.
        /// </summary>
        void RegisterTreeNodeDescriptionList(string treeName, List<TreeNodeDescType> treeNodeDescList);

        bool IsRegisteredTreeNodeDescriptionList(string treeName);

        bool GetTreesReadySign();

        IList<GlossaryUrl> GetUrlListByTaskNode(IGenericCommunicationService communicationService, string taskPath, string taskName, out bool isError);

        void OpenUrlInExternalBrowser(string url);

    }

}
