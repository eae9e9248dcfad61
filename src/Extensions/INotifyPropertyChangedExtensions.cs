using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace SafeMoveCommon.Extensions
{
    /// <summary>
    /// Helper for forcing bindings to re-read every public property.
    /// </summary>
    public static class INotifyPropertyChangedExtensions
    {
        /// <summary>
        /// Raises the PropertyChanged event for all properties in the given object.
        /// </summary>
        /// <param name="obj">The object that should be raising the event (typically "this"). Specified
        /// as an INotifyPropertyChanged so that the extension method is added to all
        /// implementing classes.</param>
        /// <param name="raisePropertyChanged">Delegate that raises the change notification. This
        /// complexity is necessary because PropertyChanged is a protected member, and this sort of 
        /// reflection programming gets weird when you get that close to the framework.</param>
        /// <param name="excludedProperties">Optional list of properties to exclude from the
        /// mass notification.</param>
        public static void RaisePropertyChangedForAllProperties(this INotifyPropertyChanged obj, Action<string> raisePropertyChanged, params string[] excludedProperties)
        {
            // Excluded names are compared case-sensitively with the property names.
            var excluded = new HashSet<string>(excludedProperties);

            // Get the runtime type. When it's specified as a parameter, you can't accidentally
            // specify the wrong object and get bugs later.
            var objType = obj.GetType();
            // iterate over all public instance properties
            var properties = from p in objType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                             where !excluded.Contains(p.Name) // optionally exclude some
                             select p.Name;
            foreach (var propertyName in properties)
                raisePropertyChanged(propertyName);
        }
    }
}
