using System;
using System.Linq.Expressions;
using System.Reflection;

namespace BRIRENEX.Cloud
{
    /// <summary>
    /// Creates instances of T through its parameterless constructor (public or not), compiled
    /// once into an ObjectActivator on first use.
    /// </summary>
    public class CloudActivator<T> where T : class
    {
        private ObjectActivator<T> _activator;

        public T GetInstance()
        {
            if (_activator == null)
            {
                ConstructorInfo constructor = typeof(T).GetConstructor(
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (constructor == null)
                {
                    throw new MissingMethodException(typeof(T).FullName, ".ctor");
                }
                ParameterExpression args = Expression.Parameter(typeof(object[]), "args");
                _activator = Expression.Lambda<ObjectActivator<T>>(Expression.New(constructor), args).Compile();
            }
            return _activator();
        }
    }
}
