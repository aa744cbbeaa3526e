/*
 * A tree node for a favourite entry whose text is the context's UfName, followed by the user's
 * notes in square brackets when there are any. The constructor and Update build that text and then
 * pick icons through the resource manager service. AddToCollection inserts the node at the
 * position BinarySearch finds with NavigationNodeContext.Compare, which keeps the collection
 * sorted only if it was sorted already. Image and ExpandedImage map onto the node's Override
 * appearances.
 */
using System;

using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;

using Infragistics.Win.UltraWinTree;

namespace LorreNor.Uc.Infrastructure.Layout
{
    /// <summary>
    /// Узел панели избранных задач.
    /// </summary>
    internal sealed class FavoriteTreeNode : UltraTreeNode, INavigationNode
    {
        #region Конструкторы

        /// <summary>
        /// The key is a new Guid in "N" format (32 hex digits, no hyphens), so each node gets a
        /// unique key; for example, UfName "Reports" with notes "monthly" gives the text "Reports
        /// [monthly]", and empty notes give "Reports".
        /// </summary>
        public FavoriteTreeNode(
            NavigationNodeContext nodeContext,
            FavoriteNodeInfo favoriteNodeInfo,
            IUcResourceManagersService resourceManagersService)
            : base(Guid.NewGuid().ToString("N"), string.IsNullOrEmpty(favoriteNodeInfo.UserNotes) ?
                nodeContext.UfName : nodeContext.UfName + " [" + favoriteNodeInfo.UserNotes + "]")
        {
            this.NodeContext = nodeContext;
            this.FavoriteNodeInfo = favoriteNodeInfo;
            this.SetNodeImage(resourceManagersService);
        }

        #endregion

        public void Update(IUcResourceManagersService resourceManagersService)
        {
            // Must match the text formula in the constructor so that a node reads the same after
            // an update.
            this.Text = string.IsNullOrEmpty(this.FavoriteNodeInfo.UserNotes)
                            ? this.NodeContext.UfName
                            : this.NodeContext.UfName + " [" + this.FavoriteNodeInfo.UserNotes + "]";
            this.SetNodeImage(resourceManagersService);
        }

        #region Реализация интерфейса INavigationNode

        public void SetNodeImage(IUcResourceManagersService resourceManagersService)
        {
            const string resManager = "RecourceManager: LorreNor.Uc.Infrastructure.Resources";

            // Without its own ImageKey, an expandable node gets separate closed and open folder
            // icons, and a leaf gets one document icon for both states.
            if (string.IsNullOrEmpty(this.NodeContext.ImageKey))
            {
                if (this.NodeContext.CanExpand)
                {
                    object image;
                    // The result of TryGetObject is not checked, and the cast below throws
                    // InvalidCastException if the stored object is not an Image.
                    resourceManagersService.TryGetObject(resManager, "Folder16", out image);
                    object expImage;
                    resourceManagersService.TryGetObject(resManager, "FolderOpen16", out expImage);

                    var img = (System.Drawing.Image)image;
                    // The image is assigned only when the reference differs, so repeated Update
                    // calls with the same cached image leave the appearance untouched.
                    if (!ReferenceEquals(Image, img))
                        Image = img;

                    var expImg = (System.Drawing.Image)expImage;
                    if (!ReferenceEquals(ExpandedImage, expImg))
                        ExpandedImage = expImg;
                }
                else
                {
                    object image;
                    resourceManagersService.TryGetObject(resManager, "DocumentListSmall16", out image);
                    var img = (System.Drawing.Image)image;
                    if (!ReferenceEquals(Image, img))
                        Image = img;
                    // Чтобы всегда было одно изображение
                    if (!ReferenceEquals(ExpandedImage, img))
                        ExpandedImage = img;
                }
            }
            else
            {
                object image;
                // The node's own ImageKey is looked up in the same resource manager as the
                // built-in icons.
                resourceManagersService.TryGetObject(resManager, this.NodeContext.ImageKey, out image);

                var img = (System.Drawing.Image)image;
                if (!ReferenceEquals(Image, img))
                    Image = img;
                // Чтобы всегда было одно изображение
                if (!ReferenceEquals(ExpandedImage, img))
                    ExpandedImage = img;
            }
        }

        public NavigationNodeContext NodeContext
        {
            get;
            set;
        }

        public FavoriteNodeInfo FavoriteNodeInfo
        {
            get; set;
        }

        #endregion

        #region Реализация собственных свойств расширения штатного поведения UltraWinTree

        public Object Image
        {
            // The image is stored on this node's Override appearance; ExpandedImage goes to the
            // appearance used while the node is expanded.
            get { return Override.NodeAppearance.Image; }
            set { Override.NodeAppearance.Image = value; }
        }

        public Object ExpandedImage
        {
            get { return Override.ExpandedNodeAppearance.Image; }
            set { Override.ExpandedNodeAppearance.Image = value; }
        }
        #endregion

        internal void AddToCollection(TreeNodesCollection nodes)
        {
            // Every node already in the collection must be a FavoriteTreeNode, or the cast in
            // BinarySearch throws.
            int index = BinarySearch(nodes, this);

            nodes.Insert(index, this);
        }

        public static int BinarySearch(TreeNodesCollection nodes, FavoriteTreeNode searchFor)
        {
            int low = 0;
            int high = nodes.Count - 1;

            while (low <= high)
            {
                int middle = (low + high) / 2;
                int compareResult = NavigationNodeContext.Compare(((FavoriteTreeNode)nodes[middle]).NodeContext, searchFor.NodeContext);

                // When a node compares as equal, the new node is inserted in front of it.
                if (compareResult == 0) return middle;

                if (compareResult < 0) low = middle + 1;
                else high = middle - 1;
            }

            // For contexts ordered A, C, E and a new D: middle 1 (C < D) sets low to 2, then
            // middle 2 (E > D) sets high to 1, so 2 is returned and D goes before E; an empty
            // collection returns 0.
            return low;
        }

    }
}
