using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DORVODOR.CoreLib
{
    /// <summary>
    /// Simple IEnumerator wrapper class that provides for enumeration of the names of all the plugins in a config store.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="PluginEnumerator"/> enumerates the sub configs of a specified <see cref="IConfig"/> instance and returns a list of all the names.
    /// </para>
    /// <para>
    /// If a required interface(s) designation is provided for each of the Plugins, <see cref="PluginEnumerator"/> will enumerate ONLY those plugins which satisfy the specified interface.
    /// </para>
    /// </remarks>
    public class PluginEnumerator : IEnumerable<string>
    {
        /// <summary>
        /// Key in each plugin's sub config. Its comma-separated value lists the interface names
        /// that PluggableType must implement for that plugin to be returned.
        /// </summary>
        public const string REQUIRED_INTERFACES_SETTING = "requiredInterfaces";
        /// <summary>
        /// Returns an enum of strings describing the interfaces that a plugin must implement.
        /// </summary>
        /// <param name="requiredInterfacesString">A comma delimited string containing a list of interface names.  Whitespace is ignored.</param>
        /// <returns>An IEnumerable of string instances.  Will return an empty array if the requiredInterfacesString is empty.</returns>
        private IEnumerable<string> EnumerateRequiredInterfaceNames(string requiredInterfacesString)
        {
            // Blank pieces are dropped, so "IFoo, ,IBar" yields IFoo and IBar, and an empty string
            // yields nothing.
            string[] requiredInterfaces = requiredInterfacesString.Split(',');
            foreach (string requiredInterface in requiredInterfaces)
            {
                string trimmedString = requiredInterface.Trim();
                if (!string.IsNullOrEmpty(trimmedString))
                {
                    yield return trimmedString;
                }
            }
        }

        /// <summary>
        /// Fetch the interfaces of the current plugin
        /// </summary>
        /// <returns>a list of interface type names</returns>
        private List<string> GetTypeInterfaceNames()
        {
            List<string> namelist = new System.Collections.Generic.List<string>();
            // GetInterfaces includes inherited interfaces. Only the simple Name is kept, so
            // matching ignores namespaces.
            Type[] typeMatches = PluggableType.GetInterfaces();
            foreach (Type type in typeMatches)
            {
                namelist.Add(type.Name);
            }
            return namelist;
        }

        #region IEnumerable<string> Members

        /// <summary>
        /// As an iterator, this body first runs on MoveNext, so both properties must be set by
        /// then. The interface list is rebuilt once per enumeration.
        /// </summary>
        public IEnumerator<string> GetEnumerator()
        {
            List<string> TypeInterfaceNames = GetTypeInterfaceNames();

            foreach (string pluginName in LoaderDefinitionConfig.GetSubConfigKeys())
            {
                var pluginConfig = LoaderDefinitionConfig.GetSubConfig(pluginName);
                //If our plugin configuration is missing a required interfaces tag, fill in a blank string.
                string valueArray = "";
                if (pluginConfig.HasKey(REQUIRED_INTERFACES_SETTING))
                {
                    valueArray = pluginConfig.GetValue(REQUIRED_INTERFACES_SETTING);
                }
                var requiredInterfaces = EnumerateRequiredInterfaceNames(valueArray);
                // All is true for an empty sequence, so a plugin with no setting or a blank one is
                // always returned. Contains compares case-sensitively.
                if (requiredInterfaces.All(inter => TypeInterfaceNames.Contains(inter)))
                {
                    yield return pluginName;
                }
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
        
        public IConfig LoaderDefinitionConfig { private get; set; }
        public Type PluggableType { private get; set; }
    }
}
