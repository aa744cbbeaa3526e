/*
 * Registers the open UC windows and answers lookups by presentation context id, by smart part, by
 * intersystem ticket and by navigation direction. Add validates each request, builds a WindowInfo
 * that links itself under its parent, and records it in the id and smart part maps, in the root
 * list when it has no parent, and in the navigation lists. Two linked lists drive navigation:
 * history keeps ids in order of last activation with the most recent last, and topTen keeps a
 * most-recent-first list that new windows trim and activations reorder. Most members take one lock
 * that covers all these structures. Remove detaches a window from every structure before disposing
 * it.
 */
using System;
using LorreNor.Uc.Infrastructure.Interface;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    internal class WindowInfoCollection
    {
        /// <summary>
        /// Most recent window first. Its length is not bounded by topTenMaxCount; that value only
        /// decides whether reactivating a window moves it to the front.
        /// </summary>
        readonly LinkedList<Guid> topTen = new LinkedList<Guid>();
        /// <summary>
        /// Keyed by presentation context Id.
        /// </summary>
        private readonly Dictionary<Guid, WindowInfo> windows = new Dictionary<Guid, WindowInfo>();
        /// <summary>
        /// Maps a smart part instance to its window id; each smart part may belong to one window
        /// only.
        /// </summary>
        readonly Dictionary<object, Guid> smartParts = new Dictionary<object, Guid>();
        /// <summary>
        /// Ids of windows registered without a parent, in registration order.
        /// </summary>
        readonly List<Guid> rootWindows = new List<Guid>();
        /// <summary>
        /// Ids in order of last registration or activation, with the most recent last; each id
        /// appears once.
        /// </summary>
        readonly LinkedList<Guid> history = new LinkedList<Guid>();
        /// <summary>
        /// The window last set through ActiveWindow. Remove clears it when the removed window is
        /// the active one.
        /// </summary>
        WindowInfo activeWindow;
        readonly object locker = new object();


        /// <summary>
        /// Добавляет окно в коллекцию.
        /// </summary>
        /// <param name="infoPack">Информация об окне полученная от подсистемы UC.</param>
        /// <param name="subsystemId">Id подсистемы породившей окно.</param>
        /// <param name="subsystemInfo">Контекст клиента породившего окно.</param>
        public WindowInfo Add(UcWindowInfo infoPack, Guid subsystemId, SubsystemInstanceInfoContext subsystemInfo,
            ICommandCallerConstructor commandCallerConstructor, IWindowEventsPublicatorInternal eventsPublicator)
        {
            if (infoPack == null) throw new ArgumentNullException("infoPack");
            if (subsystemInfo == null) throw new ArgumentNullException("subsystemInfo");
            if (commandCallerConstructor == null) throw new ArgumentNullException("commandCallerConstructor");
            if (eventsPublicator == null) throw new ArgumentNullException("eventsPublicator");
            lock (locker)
            {
                // A smart part instance may back only one window.
                if (smartParts.ContainsKey(infoPack.SmartPart)) throw new UcWindowUnhandledException(
                        infoPack.PresentationContext.Id,
                        infoPack.WorkItem.ID,
                        infoPack.PresentationContext.WindowTitle,
                        infoPack.PublicSubsystemId,
                        infoPack.WorkspaceName,
                        "ExceptionEventName: UnifiedClient.WindowShow",
                        "Нельзя зарегистрировать окно, т.к. переданный экземпляр смартпарта ранее был " +
                        "зарегистрирован с другим окном.");

                if (windows.ContainsKey(infoPack.PresentationContext.Id)) throw new UcWindowUnhandledException(
                        infoPack.PresentationContext.Id,
                        infoPack.WorkItem.ID,
                        infoPack.PresentationContext.WindowTitle,
                        infoPack.PublicSubsystemId,
                        infoPack.WorkspaceName,
                        "ExceptionEventName: UnifiedClient.WindowShow",
                        $"Нельзя зарегистрировать окно с идентификатором презентационного контекста" +
                        $" [{infoPack.PresentationContext.Id}], т.к. такой презентационный контекст уже зарегистрирован.");

                WindowInfo parent = null;

                // A direct parent id, when one is set, must already be registered. TryGetValue
                // fills parent for the checks below.
                if (infoPack.PresentationContext.ParentId != Guid.Empty && !windows.TryGetValue(infoPack.PresentationContext.ParentId, out parent))
                {
                    throw new UcWindowUnhandledException(
                        infoPack.PresentationContext.Id,
                        infoPack.WorkItem.ID,
                        infoPack.PresentationContext.WindowTitle,
                        infoPack.PublicSubsystemId,
                        infoPack.WorkspaceName,
                        "ExceptionEventName: UnifiedClient.WindowShow",
                        $"Нельзя зарегистрировать окно с идентификатором [{infoPack.PresentationContext.Id}], " +
                        $"т.к. его родительское окно с идентифткатором [{infoPack.PresentationContext.ParentId}] " +
                        $"не зарегистрировано.");
                }

                // A window can name its parent either directly or through an intersystem ticket,
                // but not both.
                if (infoPack.PresentationContext.ParentId != Guid.Empty
                    && infoPack.PresentationContext.IntersystemParentWindowTicketId != Guid.Empty)
                    throw new InvalidOperationException(
                        "ParentId && IntersystemParentWindowTicketId couldn't be not Guid.Empty ontime.");

                // Ticket path: the parent is the live window that issued this ticket through
                // AddNavigationNodePublishInfo.
                if (infoPack.PresentationContext.ParentId == Guid.Empty
                    && infoPack.PresentationContext.IntersystemParentWindowTicketId != Guid.Empty
                    && !TryGetIntersystemWindow(infoPack.PresentationContext.IntersystemParentWindowTicketId, out parent))
                    throw new UcWindowUnhandledException(
                        infoPack.PresentationContext.Id,
                        infoPack.WorkItem.ID,
                        infoPack.PresentationContext.WindowTitle,
                        infoPack.PublicSubsystemId,
                        infoPack.WorkspaceName,
                        "ExceptionEventName: UnifiedClient.WindowShow",
                        $"Нельзя зарегистрировать окно с идентификатором [{infoPack.PresentationContext.Id}], " +
                        $"т.к. его родительское окно с межсистемным идентифткатором белета " +
                        $"[{infoPack.PresentationContext.IntersystemParentWindowTicketId}] не зарегистрировано.");

                // A parent found by either path must currently accept children. CanHasChilds is
                // false while the parent is Closing or has not been enabled.
                if (parent != null && !parent.CanHasChilds)
                {
                    throw new UcWindowUnhandledException(
                        infoPack.PresentationContext.Id,
                        infoPack.WorkItem.ID,
                        infoPack.PresentationContext.WindowTitle,
                        infoPack.PublicSubsystemId,
                        infoPack.WorkspaceName,
                        "ExceptionEventName: UnifiedClient.WindowShow",
                        $"Нельзя зарегистрировать окно с идентификатором [{infoPack.PresentationContext.Id}], " +
                        $"т.к. его родительское окно находится в состоянии не разрешающем создавать дочернии окна.");
                }

                // The constructor adds the window to the parent's child list itself. If the
                // constructor throws, none of the maps below have been changed.
                var wi = new WindowInfo(this, infoPack, subsystemId, subsystemInfo, parent,
                    commandCallerConstructor, eventsPublicator);

                windows.Add(wi.Id, wi);
                smartParts.Add(infoPack.SmartPart, wi.Id);
                // A window registered through an intersystem ticket has a parent, so it is not
                // added to the root list.
                if (wi.ParentWindowId == Guid.Empty) rootWindows.Add(wi.Id);

                AddToTopTenList(wi.Id, true);

                return wi;
            }
        }

        /// <summary>
        /// Moves id to the end of history, then updates topTen. A new window trims every entry in
        /// front of the window that was current before it and goes first. For example, with topTen
        /// [C, B, A] and B current, a new D yields [D, B, A]. A reactivated window stays where it
        /// is if it sits within the first topTenMaxCount entries; otherwise it is moved or added to
        /// the front.
        /// </summary>
        private void AddToTopTenList(Guid id, bool isNewWindow)
        {
            // Read before history changes, so it names the window that was current before this
            // call.
            Guid currentWindowId = history.Last != null ? history.Last.Value : Guid.Empty;
            history.Remove(id);
            history.AddLast(id);

            if (topTen.Count == 0)
            {
                topTen.AddFirst(id);
            }
            else
            {
                if (isNewWindow)
                {
                    // Drops the entries in front of the current window, the way a browser drops
                    // forward history. If the current window is not in topTen, nothing is dropped.
                    if (topTen.Contains(currentWindowId))
                        while (topTen.First.Value != currentWindowId) topTen.RemoveFirst();
                }
                else
                {
                    // Finds the zero-based position of id; idx stays -1 when id is absent.
                    int i = -1, idx = -1;
                    foreach (Guid w in topTen)
                    {
                        i++;
                        if (w != id) continue;
                        idx = i;
                        break;
                    }
                    // With the default limit of 10, a window at index 3 keeps its place, while one
                    // at index 12 or one not in the list is put first.
                    if (idx != -1 && idx < topTenMaxCount) return;
                    topTen.Remove(id);
                }
                topTen.AddFirst(id);
            }
        }

        /// <summary>
        /// Возвращает активное окно.
        /// </summary>
        public WindowInfo ActiveWindow
        {
            get
            {
                lock (locker)
                {
                    return activeWindow;
                }
            }
            internal set
            {
                lock (locker)
                {
                    // Activation updates history and topTen; setting null leaves both lists
                    // unchanged.
                    if (value != null) AddToTopTenList(value.Id, false);
                    if (value != null)
                        Trace.WriteLine(string.Format("In WIC.ActiveWindow[Activate]. ActWindow[{0}]:{1} ", value.Id,
                                                      value.WindowTitle), "TaskWindowWorkspace");
                    if (activeWindow != null && value == null)
                        Trace.WriteLine(string.Format("In WIC.ActiveWindow[DeActivate]. ActWindow[{0}]:{1} ", activeWindow.Id,
                                                      activeWindow.WindowTitle), "TaskWindowWorkspace");

                    activeWindow = value;
                }
            }
        }

        /// <summary>
        /// Defaults to 10; the setter does not validate the value.
        /// </summary>
        private int topTenMaxCount = 10;

        public int TopTenMaxCount
        {
            get
            {
                return topTenMaxCount;
            }
            set
            {
                topTenMaxCount = value;
            }
        }

        public IList<IWindowInfo> GetRootWindows()
        {
            lock (locker)
            {
                // The indexer requires every id in rootWindows to still be in windows; Remove
                // deletes an id from both together.
                return new List<IWindowInfo>(rootWindows.Select(item => windows[item]));
            }
        }

        public IList<IWindowInfo> GetTopWindows(int count)
        {
            lock (locker)
            {
                // Returns up to count windows from the front of topTen, most recent first. A
                // negative count makes the List constructor throw, and GetWindow throws if a
                // listed window is disposed.
                var result = new List<IWindowInfo>(count);
                if (topTen.Count == 0) return result;
                var node = topTen.First;
                for (int i = 0; i < count && node != null; i++)
                {
                    result.Add(GetWindow(node.Value));
                    node = node.Next;
                }
                return result;
            }
        }

        public WindowInfo GetWindow(Guid id)
        {
            lock (locker)
            {
                // The indexer throws KeyNotFoundException for an unknown id, and a disposed entry
                // throws as well.
                var result = windows[id];
                if (result.IsDisposed) throw new InvalidOperationException(
                    $"Window with Id: [{id}] in Disposed state.");
                return result;
            }
        }

        public WindowInfo GetWindow(object smartPart)
        {
            if (smartPart == null) throw new ArgumentNullException("smartPart");
            lock (locker)
            {
                // An unknown smart part throws KeyNotFoundException. The nested GetWindow takes
                // the same lock again, which Monitor allows on the same thread.
                var id = smartParts[smartPart];
                return GetWindow(id);
            }
        }

        public bool TryGetIntersystemWindow(Guid intersystemTicketId, out WindowInfo intersystemWindow)
        {
            intersystemWindow = null;
            if (intersystemTicketId == Guid.Empty) return false;
            lock (locker)
            {
                // Linear scan over all registered windows; the first live window that holds the
                // ticket is returned.
                intersystemWindow = windows.Values.FirstOrDefault(
                    window => !window.IsDisposed && window.ContainsIntersystemTicketId(intersystemTicketId));
            }
            return intersystemWindow != null;
        }

        public bool TryGetWindow(Guid id, out WindowInfo window)
        {
            lock (locker)
            {
                if (!windows.TryGetValue(id, out window)) return false;
            }
            // A disposed window is reported as not found.
            if (window.IsDisposed)
            {
                window = null;
                return false;
            }
            return true;
        }

        public bool TryGetWindow(object smartPart, out WindowInfo window)
        {
            window = null;
            lock (locker)
            {
                Guid id;
                // An unknown smart part gives false. The nested TryGetWindow enters the lock again
                // on the same thread.
                return smartParts.TryGetValue(smartPart, out id) && TryGetWindow(id, out window);
            }
        }

        /// <summary>
        /// Parent follows the tree. LastAwayFrom returns the window placed just before awayFrom in
        /// history, and Last returns the most recently registered or activated window. Previos and
        /// Next walk topTen, where older entries come later. For example, with topTen [D, B, A] and
        /// awayFrom B, Previos gives A and Next gives D. With no awayFrom, Previos gives the first
        /// entry and Next gives false.
        /// </summary>
        public bool TryGetWindow(WindowInfo awayFrom, NavigationDirection navigateDirection, out WindowInfo window)
        {
            window = null;
            lock (locker)
            {
                if (navigateDirection == NavigationDirection.Parent)
                {
                    window = awayFrom == null ? null : awayFrom.Parent;
                    return window != null;
                }

                if (navigateDirection == NavigationDirection.LastAwayFrom)
                {
                    if (awayFrom == null) return false;
                    var currentNode = history.Find(awayFrom.Id);
                    if (currentNode == null) return false;
                    var prevNode = currentNode.Previous;
                    if (prevNode == null) return false;
                    window = GetWindow(prevNode.Value);
                    return true;
                }
                if (navigateDirection == NavigationDirection.Last)
                {
                    if (history.Last == null) return false;
                    window = GetWindow(history.Last.Value);
                    return true;
                }


                if (topTen.Count == 0) return false;

                if (awayFrom == null)
                {
                    if (navigateDirection == NavigationDirection.Previos) window = GetWindow(topTen.First.Value);
                    return window != null;
                }

                var node = topTen.Find(awayFrom.Id);
                if (node == null) return false;

                if (navigateDirection == NavigationDirection.Previos && node.Next != null)
                    window = GetWindow(node.Next.Value);
                else if (navigateDirection == NavigationDirection.Next && node.Previous != null)
                    window = GetWindow(node.Previous.Value);

                return window != null;
            }
        }

        public bool TryGetWindow(NavigationDirection navigateDirection, out WindowInfo window)
        {
            // Starts from the current active window, or from null when there is none.
            return TryGetWindow(activeWindow, navigateDirection, out window);
        }

        /// <summary>
        /// DoOrphan runs before any map is touched and throws while the window still has children;
        /// in that case only activeWindow has changed. SmartPart and Id are read before Dispose,
        /// because after Dispose they would throw.
        /// </summary>
        public void Remove(WindowInfo wi)
        {
            if (wi == null) throw new ArgumentNullException("wi");
            lock (locker)
            {
                if (wi.IsActive) activeWindow = null;
                wi.DoOrphan();
                smartParts.Remove(wi.SmartPart);
                windows.Remove(wi.Id);
                rootWindows.Remove(wi.Id);
                topTen.Remove(wi.Id);
                history.Remove(wi.Id);
                wi.Dispose();
            }
        }
    }
}
