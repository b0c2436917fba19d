using System;

namespace KFPrinter.Common
{
    /// <summary>
    /// Names the profile entry of a settings property and the backing field that holds its value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigsKeyAttribute : Attribute
    {
        public ConfigsKeyAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
