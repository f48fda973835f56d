// Stand-in for the Evvavo platform SDK, which loads object types such as this one into the platform and its logic
// editor: only the members that the wrapper and EvvavoModel use, plainly.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Evvavo
{
        public static class DebugUtils
        {
                // Runs a call of the logic: an exception is logged, naming the object, and goes no further
                public static T ExecuteFunctionWithTryCatch<T>(Func<T> function, GameObject context)
                {
                        try
                        {
                                return function();
                        }
                        catch (Exception exception)
                        {
                                Debug.LogError($"{context.name}: {exception.Message}");
                                return default;
                        }
                }

                public static void ExecuteActionWithTryCatch(Action action, GameObject context) =>
                        ExecuteFunctionWithTryCatch(() =>
                        {
                                action();
                                return true;
                        }, context);
        }
}

namespace Evvavo.Public
{
        public class EvvavoObject : MonoBehaviour;

        // Names the components of an object for its wrapper
        public class EvvavoObjectDescriptor : MonoBehaviour
        {
                public List<Entry> Components = new();

                public class Entry
                {
                        public string Name;
                        public Component Component;
                }
        }
}

namespace Evvavo.Data
{
        // The named values that the logic editor offers
        public static class DynamicValueDictionary
        {
                private static readonly ConcurrentDictionary<string, object> Values = new();

                public static void Set(string key, object value) => Values[key] = value;
        }
}

namespace Evvavo.Core.Behavior
{
        // The base of an object type's wrapper, the API that the logic editor offers for objects of that type
        public abstract class Wrapper
        {
                protected Wrapper(GameObject gameObject)
                {
                }
        }
}

namespace Evvavo.Core.Logic
{
        using Evvavo.Core.Behavior;

        public static class Validation
        {
                // A value of the type passes; a number, or a string that reads as one, converts to int or float; an int
                // to an enum. Anything else is refused
                public static bool ValidateAndConvert(object value, Type type, ref object result)
                {
                        if (type.IsInstanceOfType(value)) result = value;
                        else if (type.IsEnum && value is int) result = Enum.ToObject(type, value);
                        else if ((type == typeof(int) || type == typeof(float)) && value is IConvertible &&
                                 double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float,
                                         CultureInfo.InvariantCulture, out var number))
                                result = Convert.ChangeType(number, type);
                        else return false;
                        return true;
                }
        }

        public static class TypeValidationUtils
        {
                public static string GetSetterValidateError(Wrapper wrapper, object value, string property) =>
                        $"{wrapper.GetType().Name}.{property}: '{value}' is not a valid value";

                public static string GetMethodValidateError(Wrapper wrapper, object value, string method, int parameter) =>
                        $"{wrapper.GetType().Name}.{method}: '{value}' is not a valid value of parameter {parameter}";
        }

        // The logic editor's names of a member, one a language
        public abstract class LocalizedNamesAttribute(string[] names) : Attribute
        {
                public readonly string[] Names = names;
        }

        public class VariableAttribute(params string[] names) : LocalizedNamesAttribute(names);

        public class ActionAttribute(params string[] names) : LocalizedNamesAttribute(names);

        public class LogicEventAttribute(params string[] names) : LocalizedNamesAttribute(names);

        public class EventCustomSenderAttribute(params string[] names) : LocalizedNamesAttribute(names);

        // The logic editor's group of a member
        public abstract class GroupAttribute(string group) : Attribute
        {
                public readonly string Group = group;
        }

        public class ActionGroupAttribute(string group) : GroupAttribute(group);

        public class EventGroupAttribute(string group) : GroupAttribute(group);

        public class SourceTypeContainerAttribute(Type type) : Attribute
        {
                public readonly Type Type = type;
        }

        public class IgnoreLogicEditorGetterAttribute : Attribute;
}
