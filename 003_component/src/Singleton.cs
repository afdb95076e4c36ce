/*
 * Provides one lazily created instance per reference type T, built through reflection from a
 * non-public parameterless constructor; GameConfiguration is reached this way. The instance lives
 * in a static field of each closed generic type, so Singleton<A> and Singleton<B> hold separate
 * objects.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Defines a singleton object.
/// </summary>
/// <typeparam name="T">The singleton type.</typeparam>
public static class Singleton<T> where T : class
{
    private static T m_instance;

    /// <summary>
    /// Gets the singleton object.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (null == m_instance)
            {
                ConstructorInfo constructor = null;
                try
                {
                    // Only non-public instance constructors with no parameters are looked up, so a
                    // public constructor is not found.
                    constructor = typeof(T).GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null, new Type[0], null);
                }
                catch (Exception e)
                {
                    throw new SingletonException(e);
                }

                // A missing constructor or an internal one (IsAssembly) is rejected; private,
                // protected and protected internal constructors pass.
                if (null == constructor || constructor.IsAssembly)
                {
                    throw new SingletonException(string.Format(
                        "A private or protected constructor is missing for '{0}'.",
                            typeof(T).Name));
                }

                m_instance = (T)constructor.Invoke(null);
            }
            return m_instance;
        }
    }
}

/// <summary>
/// Defines a singleton exception.
/// </summary>
public class SingletonException : Exception
{
    public SingletonException()
        : base()
    {
    }

    public SingletonException(string message)
        : base(message)
    {
    }

    public SingletonException(Exception innerException)
        : base(null, innerException)
    {
    }

    public SingletonException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
