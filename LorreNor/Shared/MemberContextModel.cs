namespace LorreNor.Shared
{
    /// <summary>
    /// Элемент цепочки членов контекста вызова (<see cref="ContextData"/>): ключ, значение, признак наследования дочерними контекстами.
    /// </summary>
    internal sealed class MemberContextModel : IMemberContextModel
    {
        public MemberContextModel(IMemberContextModel parent, string key, string value, bool inherit)
        {
            this.Parent = parent;
            this.Key = key;
            this.Value = value;
            this.Inherit = inherit;
        }

        public string Key { get; }

        public string Value { get; }

        public IMemberContextModel Parent { get; }

        public bool Inherit { get; }

        public override string ToString() => this.Key + "=" + this.Value;
    }
}
