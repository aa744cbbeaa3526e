/*
 * One template's owning container, description, name, address and path.
 */
namespace LorreNor.Templates
{

    public interface ITemplateType
    {
        ITemplateContainerType Owner { get; }


        string Description { get; }


        string Name { get; }


        string Address { get; }


        string Path { get; }
    }
}
