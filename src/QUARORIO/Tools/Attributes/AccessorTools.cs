/*
 * Looks up public members by name through reflection and accepts a member only when its type
 * matches exactly, then can invoke a found method with no arguments to read a string. Each helper
 * returns null instead of throwing for an empty name, a missing member or a type mismatch, so
 * callers can pass the result of ReflectSignatur straight into InvokeSignatur1.
 */
using System;
using System.Reflection;

namespace QUARORIO.Tools.Attributes
{
    internal static class AccessorTools
    {
        internal static MethodInfo ReflectSignatur(Type type, string methodName, Type expectedReturnType, params Type[] expectedParameterTypes)
        {
            if (!string.IsNullOrEmpty(methodName))
            {
                // The parameter types must match the signature, so a call with no
                // expectedParameterTypes finds only a parameterless overload.
                MethodInfo miDescription = type.GetMethod(methodName, expectedParameterTypes);
                if (miDescription != null)
                {
                    Type returnType = miDescription.ReturnType;
                    if (returnType != null && returnType.Equals(expectedReturnType))
                    {
                        return miDescription;
                    }
                }
            }

            return null;
        }

        internal static PropertyInfo ReflectProperty(Type type, string propertyName, Type expectedType)
        {
            if (!string.IsNullOrEmpty(propertyName))
            {
                PropertyInfo piDescription = type.GetProperty(propertyName);
                if (piDescription != null)
                {
                    Type returnType = piDescription.PropertyType;
                    if (returnType != null && returnType.Equals(expectedType))
                    {
                        return piDescription;
                    }
                }
            }
            return null;
        }

        internal static string InvokeSignatur1(object instance, MethodInfo method)
        {
            string returnValue = null;
            if (instance != null && method != null)
            {
                // A result that is not a string becomes null through the as cast.
                returnValue = method.Invoke(instance, null) as string;
            }
            return returnValue;
        }
    }
}
