/*
 * Declares the contract for named parameter wrappers: default flag, bind value, raw value access
 * and a null check.
 */
namespace LorreNor.Dal
{
    public interface IDalType : IDalNullable
    {
        bool IsDefault { get; set; }

        string Name { get; }

        object BindValue { get; set; }

        T GetRawValue<T>();

        void SetRawValue<T>(T value);
    }

    public interface IDalNullable
    {
        bool IsNull { get; }
    }
}
