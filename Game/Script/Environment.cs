using System.Collections.Generic;

namespace Script
{
    /// <summary>
    /// The event scripts' environment: their variables by name.
    /// </summary>
    public class Environment
    {
        private readonly Dictionary<string, object> variables_ = new Dictionary<string, object>();

        /// <summary>
        /// The variable's value, or null when there is none of that name.
        /// </summary>
        public object getVariable(string name)
        {
            object value;
            return variables_.TryGetValue(name, out value) ? value : null;
        }

        public void setVariable(string name, object value)
        {
            variables_[name] = value;
        }
    }
}
