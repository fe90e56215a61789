/*
 * A base for settings classes. Two helpers throw KeyNotFoundException, with Portuguese messages,
 * for a config key that is missing or holds an invalid value. UpdateConnectionString rewrites a
 * loaded connection string entry in memory.
 */
using System.Collections.Generic;
using System;
using System.Configuration;

namespace Ixrora.Practices.Common.Light
{
    /// <summary>
    /// Base class for manipulating config files settings keys
    /// </summary>
    public abstract class SettingsBase
    {
        /// <summary>
        /// An invalid value also raises KeyNotFoundException, with the original failure kept as
        /// InnerException.
        /// </summary>
        protected static void ThrowInvalidKeyValueException(string key, string value, Exception ex)
        {
            throw new KeyNotFoundException(string.Format("O valor \"{0}\" da chave \"{1}\" não é válido!", value, key), ex);
        }

        protected static void ThrowKeyNotFoundException(string keyName)
        {
            throw new KeyNotFoundException(string.Format("O valor da chave \"{0}\" não foi especificado no arquivo de configuração!", keyName));
        }

        public static void UpdateConnectionString(string currentConnName, string newConnString)
        {
            // Keeps the entry's name and replaces only its connection string.
            UpdateConnectionString(currentConnName, currentConnName, newConnString);
        }
        public static void UpdateConnectionString(string currentConnName, string newConnName, string newConnString)
        {
            ConnectionStringSettings s = ConfigurationManager.ConnectionStrings[currentConnName];
            // Settings loaded through ConfigurationManager are read-only at run time, so the
            // non-public _bReadOnly field is set to false by reflection before Name and
            // ConnectionString are assigned. Nothing is written back to the config file.
            System.Reflection.FieldInfo fi = typeof(ConfigurationElement).GetField("_bReadOnly", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            fi.SetValue(s, false);
            s.Name = newConnName;
            s.ConnectionString = newConnString;
        }
       
    }
}
