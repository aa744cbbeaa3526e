using System;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Represents a list template that is referenced by a <see cref="NavigatorListInfo"/> instance.
    /// </summary>
    /// <remarks>A list template info is a representation of structural information of a LorreNor list template, namely:
    /// <list type="bullet">
    /// <item><description>the address of the related LorreNor list template</description></item>
    /// <item><description>the address of the related LorreNor presentation template</description></item>
    /// <item><description>the universal function name of the LorreNor list template</description></item>
    /// <item><description>the description of the LorreNor list template</description></item>
    /// </list></remarks>
    public sealed class NavigatorListTemplateInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigatorListTemplateInfo"/> class with the specified parameters.
        /// </summary>
        /// <param name="templateAddress">The address of the related LorreNor list template.</param>
        /// <param name="ufName">The universal function name of the LorreNor list template.</param>
        /// <param name="description">The description of the LorreNor list template.</param>
        public NavigatorListTemplateInfo(Uri templateAddress, string ufName, string description)
        {
            // Only these three values are set here; the query and presentation template addresses
            // stay null until assembly code assigns them after construction.
            this.TemplateAddress = templateAddress;
            // Stored as given; no null or empty check, so consumers must tolerate a missing
            // universal function name.
            this.UfName = ufName;
            this.Description = description;
        }

        /// <summary>
        /// Gets the address of the related LorreNor list template.
        /// </summary>
        public Uri TemplateAddress { get; private set; }

        /// <summary>
        /// Gets the universal function name of the LorreNor list template.
        /// </summary>
        public string UfName { get; private set; }

        /// <summary>
        /// Gets the description of the LorreNor list template.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the address of the related LorreNor query template.
        /// </summary>
        public Uri QueryTemplateAddress { get; internal set; }

        /// <summary>
        /// Gets the address of the related LorreNor presentation template.
        /// </summary>
        public Uri PresentationTemplateAddress { get; internal set; }
    }
}
