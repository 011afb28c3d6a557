using System;

namespace CustomizedHelp.ToolsOptions
{
    /// <summary>
    /// <see cref="HelpKeywordAttribute"/> is a custom attribute class that its purpose is attaching keyword (a help topic id) to the data.
    /// In our case, using this class can wrap and manage the customized help flag to activate the help menu.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class HelpKeywordAttribute : Attribute
    {
        /// <summary>
        /// The keyword attached to the object.
        /// </summary>
        private readonly string helpKeyword;

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpKeywordAttribute"/> class with the given value.
        /// </summary>
        /// <param name="value">The value of the attribute.</param>
        public HelpKeywordAttribute(string value)
        { 
            // The value is stored as given, so null or empty is passed on unchanged to the help
            // lookup.
            helpKeyword = value;
        }

        /// <summary>
        /// Returns the keyword attached to the object.
        /// </summary>
        /// <returns>A string containing the value of the attribute.</returns>
        public string Value() 
        { 
            return helpKeyword;
        }
    }
}
