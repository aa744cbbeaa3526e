/*
 * Presents a NavigationNodeContext as an Infragistics tree node. The constructor and Update copy
 * the context's UfName into the node text and choose its images through the resource manager
 * service. AddToCollection inserts the node among its siblings at the position
 * NavigationNodeContext.Compare gives, so siblings added this way stay sorted.
 */
using System;
using System.Drawing;

using Infragistics.Win;

using Infragistics.Win.UltraWinTree;

using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Providers;

namespace LorreNor.Uc.Infrastructure.Layout
{
  /// <summary>
  /// wraps the navigationNodeContext and adds functionality for the ui (e.g. image operations)
  /// </summary>
  internal class NavigationTreeNode : UltraTreeNode, INavigationNode    
  {
    /// <summary>
    /// The node key is a new GUID in "N" format, so two nodes get different keys even when their
    /// contexts share a name.
    /// </summary>
    public NavigationTreeNode(NavigationNodeContext nodeContext, IUcResourceManagersService resourceManagersService)
      : base(Guid.NewGuid().ToString("N"), nodeContext.UfName)
    {
      NodeContext = nodeContext;

      SetNodeImage(resourceManagersService);
    }

    public void Update(IUcResourceManagersService resourceManagersService)
    {
      this.Text = NodeContext.UfName;
      SetNodeImage(resourceManagersService);
    }

    public void SetNodeImage(IUcResourceManagersService resourceManagersService)
    {
      var resourceManagerKey = "RecourceManager: LorreNor.Uc.Infrastructure.Resources";
      
      // Without an ImageKey, expandable nodes get closed and open folder images and other nodes
      // get one document image for both states. With an ImageKey, that single resource is used for
      // both states.
      if (string.IsNullOrEmpty(NodeContext.ImageKey))
      {
        // default image if ime key is not set
        if (NodeContext.CanExpand)
        {
          Object image;
          resourceManagersService.TryGetObject(resourceManagerKey, "Folder16", out image);

          Object expandedImage;
          resourceManagersService.TryGetObject(resourceManagerKey, "FolderOpen16", out expandedImage);


          var img = (Image)image;
          if (this.Image != img)
            this.Image = img;

          var expImg = (Image)expandedImage;
          if (this.ExpandedImage != expImg)
            this.ExpandedImage = expImg;
        }
        else
        {
          Object image;
          resourceManagersService.TryGetObject(resourceManagerKey, "DocumentListSmall16", out image);

          var img = (Image)image;
          if (this.Image != img)
            this.Image = img;

          if (this.ExpandedImage != img)
            this.ExpandedImage = img;
        }
      }
      else
      {
        Object image;
        resourceManagersService.TryGetObject(resourceManagerKey, NodeContext.ImageKey, out image);

        var img = (Image)image;
        if (this.Image != img)
          this.Image = img;

        if (this.ExpandedImage != img)
          this.ExpandedImage = img;
      }

    }

    public NavigationNodeContext NodeContext { get; set; }

    public object Image
    {
      get { return this.Override.NodeAppearance.Image; }
      set { this.Override.NodeAppearance.Image = value; }
    }

    public object ExpandedImage
    {
      get { return this.Override.ExpandedNodeAppearance.Image; }
      set { this.Override.ExpandedNodeAppearance.Image = value; }
    }

    internal void AddToCollection(TreeNodesCollection nodes)
    {
      var index = BinarySearch(nodes, this);

      nodes.Insert(index, this);
    }

    /// <summary>
    /// This is a binary search that needs every sibling to be a NavigationTreeNode, or the cast
    /// throws, and needs them sorted by Compare. It returns the index of an equal item, or else the
    /// insertion point l. For example, searching for D among A, C, E: m=1 and C&lt;D, so l=2; then
    /// m=2 and E&gt;D, so h=1. The loop ends and 2 is returned, which places D before E.
    /// </summary>
    public static int BinarySearch(TreeNodesCollection nodes, NavigationTreeNode searchFor)
    {
      int l = 0;
      int h = nodes.Count - 1;
      while (l <= h)
      {
        var m = (l + h) / 2;
        var ret = NavigationNodeContext.Compare(((NavigationTreeNode)nodes[m]).NodeContext, searchFor.NodeContext);
        if (ret == 0)
          return m;
        if (ret < 0)
          l = m + 1;
        else
          h = m - 1;
      }
      return l;
    }
  }
}
