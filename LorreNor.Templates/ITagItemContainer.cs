/*
 * Try-get lookups for a tag's named parameters and types, plus a base for named items.
 */
namespace LorreNor.Templates
{
    public interface ITagContainer
    {
        bool TryGetParameter(string name, out IParameterContainer container);

        bool TryGetType(string name, out ITypeContainer container);
    }

    public interface ITagItemContainer
    {
        string Name { get; }
    }
}
