using LorreNor.GenericPlatform;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using System;
using System.Collections.Generic;
using System.Text;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Контекст узла дерева прикладных узлов.
    /// </summary>
    internal sealed class NavigationNodeContext
    {
        /// <summary>
        /// Конструктор класса <see cref="NavigationNodeContext"/>
        /// </summary>
        /// <param name="displayName">Наименование узла.</param>
        /// <param name="unit">Ссылка на <see cref="GenericUserTask"/>.</param>
        /// <param name="parent">Ссылка на родительский контекст.</param>        
        /// <param name="instanceProvider">Провайдер экземпляра подсистемы.</param>
        public NavigationNodeContext(string displayName, GenericUserTask unit, NavigationNodeContext parent, ISubsystemInstanceProvider instanceProvider)
        {
            // unit must not be null, because its members are read on the following lines.
            Unit = unit;
            OrderId = unit.Order;
            Source = "NavigationNodeSource: LorreNor.UnifiedClient.TaskSource";
            UfName = displayName;
            Description = unit.Description;
            Parent = parent;
            IsVisible = true;
            InstanceProvider = instanceProvider;

            // Folders get a path built from this node's name and its ancestors' names, joined by
            // backslashes. Task nodes keep the task's own address. A unit of neither type leaves
            // Address null and both CanExpand and HandleNavigate false.
            GenericUserTaskFolderInternal gf = unit as GenericUserTaskFolderInternal;
            if (gf != null)
            {
                // Parent must already be assigned here, because GetPath walks the Parent chain.
                Address = GetPath("\\");
                CanExpand = true;
                HandleNavigate = false;
            }
            else
            {
                GenericUserTaskNodeInternal gn = unit as GenericUserTaskNodeInternal;
                if (gn != null)
                {
                    Address = unit.Address;
                    CanExpand = false;
                    HandleNavigate = true;
                }
            }

            // Nodes always starts empty, and children are added by the caller.
            Nodes = new List<NavigationNodeContext>();
            ImageKey = GetImageKey(unit);
        }

        /// <summary>
        /// Есть ли необходимость обновления текущего узла.
        /// </summary>
        /// <param name="context">Сравниваемый <see cref="NavigationNodeContext"/>.</param>
        /// <returns>Требуется ли обновление текущего узла.</returns>
        public bool ShouldUpdate(NavigationNodeContext context)
        {
            // Only order, name and icon key count. A change in description, address or visibility
            // does not report a need to update.
            if (OrderId != context.OrderId)
            {
                return true;
            }
            else if (UfName != context.UfName)
            {
                return true;
            }
            else if (ImageKey != context.ImageKey)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only task nodes get an icon key, and folders get an empty string. Icons not listed fall
        /// back to the list icon.
        /// </summary>
        private static string GetImageKey(GenericUserTask unit)
        {
            GenericUserTaskNodeInternal gn = unit as GenericUserTaskNodeInternal;
            if (gn != null)
            {
                switch (((GenericUserTaskNode)gn).NodeMode.Icon)
                {
                    case GenericUserTaskIcon.Transaction:
                    case GenericUserTaskIcon.List:
                    case GenericUserTaskIcon.Report:
                        return "DocumentListSmall16";

                    case GenericUserTaskIcon.ElectronicDocument:
                        return "DocumentSmall16";

                    default:
                        return "DocumentListSmall16";
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Ссылка на родительский контекст.
        /// </summary>
        public NavigationNodeContext Parent { get; private set; }

        /// <summary>
        /// Провайдер экземпляров подсистемы.
        /// </summary>
        public ISubsystemInstanceProvider InstanceProvider { get; private set; }

        /// <summary>
        /// Наименование источника данных.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Наименование узла.
        /// </summary>
        public string UfName { get; set; }

        /// <summary>
        /// Маршрут к исходному <see cref="GenericUserTask"/>.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Описание узла.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Ключ изображения на дереве прикладных узлов.
        /// </summary>
        public string ImageKey { get; set; }

        /// <summary>
        /// Порядок узла.
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// Показывать ли узел на дереве.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Узел является папкой.
        /// </summary>
        public bool CanExpand { get; set; }

        /// <summary>
        /// Публикации прикладного узла.
        /// </summary>
        public NavigationNodePublishInfo PublishInfo { get; set; }

        /// <summary>
        /// Должен ли ПУ работать с действием навигации.
        /// </summary>
        public bool HandleNavigate { get; set; }

        /// <summary>
        /// Дочерние контексты.
        /// </summary>
        public IList<NavigationNodeContext> Nodes { get; set; }

        /// <summary>
        /// Ссылка на исходный <see cref="GenericUserTask"/>.
        /// </summary>
        public GenericUserTask Unit { get; private set; }

        /// <summary>
        /// Возвращает маршрут к узлу.
        /// </summary>
        /// <param name="delimiter">Разделитель.</param>
        /// <param name="endName">Окончание маршрута.</param>
        public string GetPath(string delimiter, string endName = null)
        {
            return GetPathInternal(delimiter, endName);
        }

        /// <summary>
        /// Fills a 512-char stack buffer from the end toward the start. For a node "B" with parent
        /// "A", delimiter "\" and endName "C", the result is "A\B\C". As soon as the next piece
        /// would run past the start of the buffer, the whole path is rebuilt by GetLargePath.
        /// </summary>
        private string GetPathInternal(string delimiter, string endName)
        {
            Span<char> buffer = stackalloc char[512];
            int position;

            // Make the endName suffix (if any).
            position = buffer.Length;
            if (!string.IsNullOrEmpty(endName))
            {
                position -= endName.Length;
                if (position < 0)
                    return GetLargePath(delimiter, endName);
                endName.AsSpan().CopyTo(buffer.Slice(position));
                position -= delimiter.Length;
                if (position < 0)
                    return GetLargePath(delimiter, endName);
                delimiter.AsSpan().CopyTo(buffer.Slice(position));
            }

            // Make the node path.
            var node = this;
            while (node != null)
            {
                // UfName must be non-null for every node in the chain, because its length is read
                // here.
                position -= node.UfName.Length;
                if (position < 0)
                    return GetLargePath(delimiter, endName);
                node.UfName.AsSpan().CopyTo(buffer.Slice(position));
                node = node.Parent;
                if (node != null)
                {
                    position -= delimiter.Length;
                    if (position < 0)
                        return GetLargePath(delimiter, endName);
                    delimiter.AsSpan().CopyTo(buffer.Slice(position));
                }
            }
            // Keeps only the written tail, from position to the end of the buffer.
            buffer = buffer.Slice(position, buffer.Length - position);
            var path = buffer.ToString();

            return path;
        }

        /// <summary>
        /// Heap fallback for paths over 512 chars. The exact length is computed first, so the
        /// StringBuilder never grows.
        /// </summary>
        private string GetLargePath(string delimiter, string endName)
        {
            var split = new List<string>(64);
            int length = 0;

            var node = this;
            while (node != null)
            {
                split.Add(node.UfName);
                length += node.UfName.Length;
                node = node.Parent;
                if (node != null)
                    length += delimiter.Length;
            }

            if (!string.IsNullOrEmpty(endName))
            {
                if (length > 0)
                    length += delimiter.Length;
                length += endName.Length;
            }

            var path = new StringBuilder(length);

            // Names were collected from this node up to the root, so they are read backwards to
            // put the root first.
            for (int i = split.Count - 1; i >= 0; i--)
            {
                path.Append(split[i]);
                if (i > 0)
                    path.Append(delimiter);
            }

            if (!string.IsNullOrEmpty(endName))
            {
                if (path.Length > 0)
                    path.Append(delimiter);
                path.Append(endName);
            }

            return path.ToString();
        }

        /// <summary>
        /// Сравнение двух экземпляров <see cref="NavigationNodeContext"/>, основанное на свойствах
        /// <see cref="OrderId"/>, <see cref="CanExpand"/> и <see cref="UfName"/>.
        /// </summary>
        /// <param name="n1">Первый контекст.</param>
        /// <param name="n2">Второй контекст.</param>
        /// <returns>Результаты сравнения.</returns>
        public static int Compare(NavigationNodeContext n1, NavigationNodeContext n2)
        {
            // Sorts by ascending OrderId, then folders before nodes at the same order, because the
            // arguments of CompareTo are swapped. Last comes the name, ignoring case.
            return n1.OrderId != n2.OrderId ? n1.OrderId - n2.OrderId :
                (n1.CanExpand != n2.CanExpand ? n2.CanExpand.CompareTo(n1.CanExpand) :
                string.Compare(n1.UfName, n2.UfName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
