// Stand-in for the host SDK's RobotStudio.Services.RobApi, written from this library's calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RobotStudio.Services.RobApi
{
    /// <summary>
    /// Controller configuration database, kept in memory: attribute values by domain, type,
    /// instance and attribute name.
    /// </summary>
    public class RobConfiguration
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Returns the stored value converted to T, or defaultValue when there is none.
        /// </summary>
        public Task<T> TryGetAttributeValue<T>(string domain, string type, string instance, string attribute, T defaultValue)
        {
            return Task.FromResult(this.values.TryGetValue(Key(domain, type, instance, attribute), out object value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue);
        }

        /// <summary>
        /// Returns the stored value converted to T; throws when there is none.
        /// </summary>
        public Task<T> GetAttributeValue<T>(string domain, string type, string instance, string attribute)
        {
            if (!this.values.TryGetValue(Key(domain, type, instance, attribute), out object value))
            {
                throw new KeyNotFoundException($"No attribute {attribute} of {type} {instance} in {domain}");
            }
            return Task.FromResult((T)Convert.ChangeType(value, typeof(T)));
        }

        public Task SetAttributeValue(string domain, string type, string instance, string attribute, object value)
        {
            this.values[Key(domain, type, instance, attribute)] = value;
            return Task.CompletedTask;
        }

        private static string Key(string domain, string type, string instance, string attribute)
        {
            return string.Join("/", domain, type, instance, attribute);
        }
    }

    /// <summary>
    /// Connection to a controller, holding the grants the controller gave its user.
    /// </summary>
    public class RobControllerConnection
    {
        public RobControllerConnection(params string[] grants)
        {
            this.Grants = new HashSet<string>(grants);
        }

        public ISet<string> Grants { get; private set; }
    }
}
