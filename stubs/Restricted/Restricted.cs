// Stand-in for the maker's NationalInstruments.Restricted library, which cannot be had here;
// written from the calls of NationalInstruments.FuseControls, not from the maker's code.
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;

namespace NationalInstruments.Restricted
{
    /// <summary>
    /// Makes a generic member for a type given at run time.
    /// </summary>
    public interface IGenericMaker<T>
    {
        T Make(Type type);
    }

    public static class GenericMemberUtility
    {
        /// <summary>
        /// Takes the generic method that the first expression calls; Make then makes that method
        /// for the given type and compiles a call to it, once per type.
        /// </summary>
        public static IGenericMaker<Func<TResult>> CreateMethodMaker<TResult>(params Expression<Func<TResult>>[] expressions)
        {
            var call = (MethodCallExpression)expressions[0].Body;
            return new MethodMaker<TResult>(call.Method.GetGenericMethodDefinition());
        }

        private sealed class MethodMaker<TResult> : IGenericMaker<Func<TResult>>
        {
            private readonly MethodInfo _definition;
            private readonly ConcurrentDictionary<Type, Func<TResult>> _made = new();

            public MethodMaker(MethodInfo definition)
            {
                _definition = definition;
            }

            public Func<TResult> Make(Type type) => _made.GetOrAdd(type, t =>
                Expression.Lambda<Func<TResult>>(
                    Expression.Convert(Expression.Call(_definition.MakeGenericMethod(t)), typeof(TResult))).Compile());
        }
    }

    /// <summary>
    /// State that tests of a hosting program set.
    /// </summary>
    public static class GlobalTestingState
    {
        public static bool DisableAutomationPeers { get; set; }
    }
}

namespace NationalInstruments.UsageDataLogging
{
    /// <summary>
    /// Describes the source of a usage event. Usage logging itself is a service that is not
    /// rebuilt here; this only carries whether an event is to be logged.
    /// </summary>
    public class UsageEventSource
    {
        public UsageEventSource(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool LogEvent { get; set; } = true;
    }
}
