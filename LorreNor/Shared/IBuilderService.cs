namespace LorreNor.Shared
{
    /// <summary>
    /// Represents a service that is implemented of using the Builder/Creator Pattern.
    /// </summary>
    public interface IBuilderService
    {
        /// <summary>
        /// Using introspection to build object given some req's and initailization.
        /// </summary>
        object BuildUp(System.Type typeToBuild, string idToBuild, object existing);

	    /// <summary>
	    /// Generic form of BuildUp(Type, string, object), with the result typed.
	    /// </summary>
	    TTypeToBuild BuildUp<TTypeToBuild>(string idToBuild, object existing);


    	/// <summary>
    	/// Object teardown
    	/// </summary>
    	TItem TearDown<TItem>(TItem item);

        /// <summary>
        /// Represents a method to create an object.
        /// </summary>
        T Resolve<T>();

        /// <summary>
        /// Represents a method to create an object by name.
        /// </summary>
        /// <param name="name">A name.</param>
        T Resolve<T>(string name);

        /// <summary>
        /// Non-generic form of Resolve&lt;T&gt;(), for types known only at run time.
        /// </summary>
        object Resolve(System.Type type);

        /// <summary>
        /// Resolves by type and registration name.
        /// </summary>
        object Resolve(System.Type type, string name);

    }
}
