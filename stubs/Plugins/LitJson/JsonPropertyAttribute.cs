/*
 * Marks a field or property with a JSON name and a flag for suppressing null values.
 */
using System;

namespace LitJson
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class JsonPropertyAttribute : Attribute
    {
        public string Name { get; set; }
        public bool SuppressWhenNull { get; set; }

        public JsonPropertyAttribute(string name)
        {
            Name = name;
        }
    }
}
