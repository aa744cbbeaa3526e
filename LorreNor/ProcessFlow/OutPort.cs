using System;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Выходной порт (относительно операции - порт с левой стороны условной коробки, в которую упакована операция в составе модели).
    /// </summary>
    [Serializable]
    public sealed class OutPort: Port
    {
        /// <summary>
        /// Output ports add no properties and keep all checks of Port.
        /// </summary>
        public override PortDirection Direction
        {
            get { return PortDirection.Out; }
        }
    }
}
