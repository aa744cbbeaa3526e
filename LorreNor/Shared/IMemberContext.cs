namespace LorreNor.Shared
{
    /// <summary>
    /// Элемент иерархического контекста.
    /// </summary>
    internal interface IMemberContext
    {
        /// <summary>
        /// One node in a chain of parents. Level gives the node's depth in that chain.
        /// </summary>
        string Key { get; }

        string Value { get; }

        IMemberContext Parent { get; }

        int Level { get; }
    }

    /// <summary>
    /// Модель элемента иерархического контекста.
    /// </summary>
    internal interface IMemberContextModel
    {
        string Key { get; }

        string Value { get; }

        IMemberContextModel Parent { get; }

        /// <summary>
        /// Inherit shows whether the model node takes values from its Parent.
        /// </summary>
        bool Inherit { get; }
    }
}
