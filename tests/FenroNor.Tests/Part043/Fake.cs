using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace FenroNor.Tests.Part043
{
    /// <summary>Stands in for an interface that the host parts implement: answers the named methods, defaults elsewhere.</summary>
    internal sealed class Fake<T> : RealProxy where T : class
    {
        /// <summary>
        /// Keyed by method name alone, so overloads share one answer, and calling On again for a
        /// name replaces its answer.
        /// </summary>
        private readonly Dictionary<string, Func<object[], object>> _answers = new Dictionary<string, Func<object[], object>>();

        public Fake() : base(typeof(T)) { }

        public Fake<T> On(string method, Func<object[], object> answer)
        {
            _answers[method] = answer;
            return this;
        }

        public T Object => (T)GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            object result = null;
            if (_answers.TryGetValue(method.Name, out var answer)) result = answer(call.Args);
            else if (method.ReturnType != typeof(void) && method.ReturnType.IsValueType) result = Activator.CreateInstance(method.ReturnType);
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
