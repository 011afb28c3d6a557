using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.VCProjectEngine;
using VisualStudio = EnvDTE;
using VisualStudio80 = EnvDTE80;

namespace OneAPIPerfLibForVC
{
    /// <summary>
    /// <code>ProjectHelper</code> is a helper class that provides helper methods to manipulate the content in visual studio environment.
    /// It integrates the usage methods with content reading and writing against a <see cref="VCProject"/> object.
    /// </summary>
    internal static class ProjectHelper
    {
        /// <summary>
        /// The string shows invalid configuration case.
        /// </summary>
        private const string PROJECT_OPTIONS_HELPER_INVALID_CONFIGURATION = "configuration is not valid";

        /// <summary>
        /// The string shows invalid configuration collection case.
        /// </summary>
        private const string PROJECT_OPTIONS_HELPER_INVALID_CONFIGURATIONS = "configurations are not valid";

        /// <summary>
        /// The string indicates the property name is unexpected.
        /// </summary>
        private const string PROJECT_OPTIONS_HELPER_NO_MATCHED_PROPERTY_NAME = "no matched property name";

        /// <summary>
        /// The invalid case of passing in not a VCProject object.
        /// </summary>
        private const string PROJECT_OPTIONS_HELPER_UNEXPECTED_PROJECT_OBJECT = "projectObject is not a VCProject";

        /// <summary>
        /// The string indicates bad rule name.
        /// </summary>
        private const string PROJECT_OPTIONS_HELPER_UTILITIES_INVALID_RULENAME = "ruleName is not valid";

        /// <summary>
        /// Get the active selected project in solution explorer provided that the selected project is a MSVC Platform Toolset project.
        /// </summary>
        /// <returns>
        /// The selected project if the selecting project has MSVC Platform Toolset, otherwise null.
        /// </returns>
        public static VCProject GetSelectedMSVCProject()
        {
            // DTE and the Solution Explorer selection must be read on the main thread; Run blocks
            // the caller until that read is done.
            Array activeSolutionProjects = ThreadHelper.JoinableTaskFactory.Run(async () =>
            {
                // Switch to main thread
                await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();

                // Get activeSolutionProjects
                VisualStudio80.DTE2 publicDTE = Package.GetGlobalService(typeof(VisualStudio.DTE)) as VisualStudio80.DTE2;
                return publicDTE?.ToolWindows.SolutionExplorer.SelectedItems as Array;
            });

            // Zero or several selected items, or a null selection, all give null, so the commands
            // apply to a single project only.
            if (activeSolutionProjects?.Length == 1)
            {
                VCProject proj = null;
                try
                {
                    VisualStudio.UIHierarchyItem item = activeSolutionProjects.GetValue(0) as VisualStudio.UIHierarchyItem;
                    if (item == null)
                    {
                        return null;
                    }

                    // item.Object is a COM call that also has to run on the main thread; dynamic
                    // is used because its type is only known at run time.
                    dynamic selectedObject = ThreadHelper.JoinableTaskFactory.Run(async () =>
                    {
                        // Switch to main thread
                        await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();

                        // Get item.Object on main thread
                        return item.Object;
                    });
                    // The selected object's own Object is a VCProject only for C++ projects; for
                    // any other project type the cast gives null.
                    proj = selectedObject?.Object as VCProject;
                }
                catch (Exception)
                {
                    // Any failure while reading the selection is treated as "no project" instead
                    // of being passed to the menu code.
                    return null;
                }

                // Check whether the project has MSVC Platform Toolset
                if (proj != null && OneAPIPerfLibForVC.Utilities.IsMSVCProject(proj.ActiveConfiguration.GetEvaluatedPropertyValue("PlatformToolset")))
                {
                    return proj;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the evaluated property value of the active configuration in the given project as the given rule and property name.
        /// </summary>
        /// <param name="project">The project object to evaluate. It has to be a <see cref="VCProject"/> object.</param>
        /// <param name="rule">The rule name.</param>
        /// <param name="property">The property name.</param>
        /// <returns>A string of evaluated property value.
        /// It has to be an <see cref="ArgumentException"/> if the project is null.
        /// And an <see cref="ArgumentException"/> if the specified rule represants a bad rule name.
        /// Also an <see cref="ArgumentException"/> if an invalid name of the given property name is in the invalid name set.
        /// </returns>
        public static string GetActiveConfigurationPropertyValue(VCProject project, string rule, string property)
        {
            if (project == null)
            {
                throw new ArgumentException(PROJECT_OPTIONS_HELPER_UNEXPECTED_PROJECT_OBJECT);
            }

            return GetPropertyValue(project.ActiveConfiguration, rule, property);
        }

        /// <summary>
        /// Gets all the evaluated property value of all the configuration in the given project as the given rule and property name.
        /// </summary>
        /// <param name="project">The project object to evaluate. It has to be a <see cref="VCProject"/> object.</param>
        /// <param name="rule">The rule name.</param>
        /// <param name="property">The property name.</param>
        /// <returns>A <see cref="HashSet{T}"/> object as the collection of evaluated property value.</returns>
        public static HashSet<string> StatisticizePropertyValue(VCProject project, string rule, string property)
        {
            HashSet<string> results = new HashSet<string>();

            // Configurations are enumerated as an IVCCollection; if the cast fails an
            // ArgumentException is thrown, not an empty set.
            IVCCollection configurations = project.Configurations as IVCCollection;
            if (configurations == null)
            {
                throw new ArgumentException(PROJECT_OPTIONS_HELPER_INVALID_CONFIGURATIONS);
            }

            foreach (VCConfiguration cfg in configurations)
            {
                // Because a HashSet holds each value once, the result shows which values occur,
                // not how many configurations have each.
                results.Add(GetPropertyValue(cfg, rule, property));
            }

            return results;
        }

        /// <summary>
        /// Gets the evaluated property value of the given configuration as the given rule and property name.
        /// </summary>
        /// <param name="configuration">The configuration object to evaluate. It has to be a <see cref="VCConfiguration"/> object.</param>
        /// <param name="rule">The rule name.</param>
        /// <param name="property">The property name.</param>
        /// <returns>A string of evaluated property value.
        /// It has to be an <see cref="ArgumentException"/> if the project is null.
        /// And an <see cref="ArgumentException"/> if the specified rule represants a bad rule name.
        /// Also an <see cref="ArgumentException"/> if an invalid name of the given property name is in the invalid name set.
        /// </returns>
        public static string GetPropertyValue(VCConfiguration configuration, string rule, string property)
        {
            if (configuration == null)
            {
                throw new ArgumentException(PROJECT_OPTIONS_HELPER_INVALID_CONFIGURATION);
            }

            // A rule name that is not present gives null and becomes an ArgumentException, not a
            // null result.
            var storage = configuration.Rules.Item(rule) as IVCRulePropertyStorage;
            if (storage == null)
            {
                throw new ArgumentException(PROJECT_OPTIONS_HELPER_UTILITIES_INVALID_RULENAME);
            }

            try
            {
                // Any failure while reading the property, whatever its cause, is rethrown as
                // ArgumentException and the original exception is lost.
                return storage.GetEvaluatedPropertyValue(property);
            }
            catch
            {
                throw new ArgumentException(PROJECT_OPTIONS_HELPER_NO_MATCHED_PROPERTY_NAME);
            }
        }

        /// <summary>
        /// Sets the property value of the active configuration or of all the configurations in the given project
        /// as the given rule and property name.
        /// </summary>
        /// <param name="project">The project object to evaluate. It has to be a <see cref="VCProject"/> object.</param>
        /// <param name="rule">The rule name.</param>
        /// <param name="property">The property name.</param>
        /// <param name="value">The property value.</param>
        /// <param name="forAllConfiguration">True to set for all configurations; otherwise, false.</param>
        /// <returns>Nothing to return, an <see cref="ArgumentException"/> happens when the project object is null.
        /// Also an <see cref="ArgumentException"/> if the specified rule represants a bad rule name.
        /// Also an <see cref="ArgumentException"/> if an invalid name of the given property name is in the invalid name set.
        /// </returns>
        public static void SetPropertyValue(VCProject project, string rule, string property, string value, bool forAllConfiguration = false)
        {
            if (project == null)
            {
                throw new ArgumentException(PROJECT_OPTIONS_HELPER_UNEXPECTED_PROJECT_OBJECT);
            }

            // The default of false touches only the active configuration; the runtime commands
            // always pass true.
            if (!forAllConfiguration)
            {
                SetPropertyValue(project.ActiveConfiguration, rule, property, value);
            }
            else
            {
                IVCCollection configurations = project.Configurations as IVCCollection;
                if (configurations == null)
                {
                    throw new ArgumentException(PROJECT_OPTIONS_HELPER_INVALID_CONFIGURATIONS);
                }

                // Configurations are written one by one, so if one throws, those already written
                // keep the new value.
                foreach (VCConfiguration cfg in configurations)
                {
                    SetPropertyValue(cfg, rule, property, value);
                }
            }
        }

        /// <summary>
        /// Sets the property value of the given configuration as the given rule and property name.
        /// </summary>
        /// <param name="configuration">The configuration object to evaluate. It has to be a <see cref="VCConfiguration"/> object.</param>
        /// <param name="rule">The rule name.</param>
        /// <param name="property">The property name.</param>
        /// <param name="value">The property value.</param>
        /// <returns>Nothing to return, an <see cref="ArgumentException"/> happens when the configuration object is null.
        /// Also an <see cref="ArgumentException"/> if the specified rule represants a bad rule name.
        /// Also an <see cref="ArgumentException"/> if an invalid name of the given property name is in the invalid name set.
        /// </returns>
        public static void SetPropertyValue(VCConfiguration configuration, string rule, string property, string value)
        {
            if (configuration == null)
            {
                throw new ArgumentException(PROJECT_OPTIONS_HELPER_INVALID_CONFIGURATION);
            }

            var storage = configuration.Rules.Item(rule) as IVCRulePropertyStorage;
            if (storage == null)
            {
                throw new ArgumentException(PROJECT_OPTIONS_HELPER_UTILITIES_INVALID_RULENAME);
            }

            try
            {
                // As on the read path, any failure from the storage comes out as
                // ArgumentException.
                storage.SetPropertyValue(property, value);
            }
            catch
            {
                throw new ArgumentException(PROJECT_OPTIONS_HELPER_NO_MATCHED_PROPERTY_NAME);
            }
        }
    }
}
