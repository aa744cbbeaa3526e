namespace LorreNor.Shared
{
    /// <summary>
    /// Represents a lifetime polycy.
    /// </summary>
    public interface ILifetimePolicy : IPolicy
    {
        /// <summary>
        /// Typed form of GetValue().
        /// </summary>
        TValue GetValue<TValue>();

        object GetValue();

        void SetValue(object newValue);

        /// <summary>
        /// Removes the stored value, which is separate from setting it to null.
        /// </summary>
        void RemoveValue();
    }
}
