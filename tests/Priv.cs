/*
 * Reflection helpers that let tests call private methods and read or write private fields and
 * properties of the reader classes.
 */
using System;
using System.Reflection;

namespace MultiPen.Tests
{
    /// <summary>Reaches the forms' private fields and handlers, as the designer wires them.</summary>
    static class Priv
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object target, string name, params object[] args)
        {
            try
            {
                // Finds the method by name alone, so an overloaded name makes GetMethod throw. An
                // exception thrown inside the method replaces the reflection wrapper, so tests can
                // assert on it.
                return target.GetType().GetMethod(name, All).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static T Get<T>(object target, string name)
        {
            // Walks up the base types because a private field declared on a base class is not
            // found through the derived type.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, All);
                if (f != null) return (T)f.GetValue(target);
                var p = t.GetProperty(name, All);
                if (p != null) return (T)p.GetValue(target);
            }
            throw new MissingMemberException(name);
        }

        public static void Set(object target, string name, object value)
        {
            var f = target.GetType().GetField(name, All);
            if (f != null) f.SetValue(target, value);
            else target.GetType().GetProperty(name, All).SetValue(target, value);
        }
    }
}
