using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.AsyncEx;

namespace LorreNor.CorLib.Uc.Infrastructure.Layout 
{
    /// <summary>
    /// Контейнер деревьев навигации
    /// </summary>
    internal interface ITreeContainer
    {
        /// <summary>
        /// Обновление всех существующих деревьев новой информацией.
        /// </summary>
        /// <param name="rootNodes">Корневые узлы деревьев</param>
        /// <param name="restartEvent">Событие для перезагрузки дерева</param>
        System.Threading.Tasks.Task RefreshTreeNodes(IList<NavigationNodeContext> rootNodes, AsyncManualResetEvent restartEvent);
    }

}
