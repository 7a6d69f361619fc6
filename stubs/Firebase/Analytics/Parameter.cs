// Stand-in for Firebase Analytics (Firebase.Analytics.Parameter): one named value of an event.
using System;
using System.Globalization;

namespace Firebase.Analytics
{
    public class Parameter
    {
        private string name;

        private object value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        /// <summary>
        /// name=value, numbers in the invariant culture.
        /// </summary>
        public override string ToString()
        {
            return name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
