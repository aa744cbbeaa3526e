/*
 * Finds the workspace that shows a given smart part. It checks the work item's own workspaces
 * first, then its parent's, up to the root, so the closest match wins. It returns null when no
 * workspace in the chain holds the part.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    public class WorkspaceLocatorService: IWorkspaceLocatorService
    {
        #region Implementation of IWorkspaceLocatorService

        IWorkspace IWorkspaceLocatorService.FindContainingWorkspace(WorkItem workItem, object smartPart)
        {
            //find the closest workspace
            while (workItem != null)
            {
                // Within one work item the first matching workspace in the Workspaces enumeration
                // is returned.
                foreach (KeyValuePair<String, IWorkspace> entry in workItem.Workspaces)
                {
                    if (entry.Value.SmartParts.Contains(smartPart))
                        return entry.Value;
                }
                workItem = workItem.Parent;
            }
            return null;
        }
        #endregion
    }
}
