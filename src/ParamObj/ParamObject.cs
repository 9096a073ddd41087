using System.Collections;
using System.Collections.Generic;

namespace ParamObj
{
    /// <summary>
    /// A block of parameters, each value kept boxed as it was set.
    /// </summary>
    public class ParamObject
    {
        private readonly List<string> paramNames = new List<string>();
        private readonly Dictionary<string, object> paramValues = new Dictionary<string, object>();

        /// <summary>
        /// Returns the value of that name, or null when it was never set.
        /// </summary>
        public object GetByName(string ParamName)
        {
            object value = null;

            paramValues.TryGetValue(ParamName, out value);
            return value;
        }

        public bool SetByName(string ParamName, object Value)
        {
            if (ParamName == null)
                return false;

            if (!paramValues.ContainsKey(ParamName))
                paramNames.Add(ParamName);
            paramValues[ParamName] = Value;
            return true;
        }

        /// <summary>
        /// The names of the parameters set so far, in the order they were first set.
        /// </summary>
        public ArrayList ListParamNames()
        {
            return new ArrayList(paramNames);
        }

        public ParamObject Clone()
        {
            ParamObject copy = new ParamObject();

            foreach (string paramName in paramNames)
                copy.SetByName(paramName, paramValues[paramName]);
            return copy;
        }
    }
}
