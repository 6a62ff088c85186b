// Stand-in for Zenject.DiContainer (Zenject/Extenject DI container, not available outside Unity).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public class DiContainer
    {
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public Binding Bind<TContract>()
        {
            return AddBinding(new[] { typeof(TContract) }, typeof(TContract));
        }

        public Binding BindInterfacesAndSelfTo<T>()
        {
            return AddBinding(typeof(T).GetInterfaces().Append(typeof(T)).ToArray(), typeof(T));
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type p_type)
        {
            // Takes the first matching binding, whereas Zenject throws when several bindings match
            // a resolve for one instance.
            Binding binding = _bindings.Find(x => x.Contracts.Contains(p_type));
            if (binding == null)
            {
                throw new InvalidOperationException($"Zenject: no binding for {p_type.FullName}");
            }

            return GetInstance(binding);
        }

        public void ResolveRoots()
        {
            foreach (Binding binding in _bindings.Where(x => x.IsNonLazy).ToList())
            {
                GetInstance(binding);
            }
        }

        private Binding AddBinding(Type[] p_contracts, Type p_concrete)
        {
            Binding binding = new Binding(p_contracts, p_concrete);
            _bindings.Add(binding);
            return binding;
        }

        private object GetInstance(Binding p_binding)
        {
            if (p_binding.HasInstance)
            {
                return p_binding.Instance;
            }

            if (!p_binding.IsSingle)
            {
                return Instantiate(p_binding);
            }

            if (!_singletons.TryGetValue(p_binding.Concrete, out object instance))
            {
                instance = Instantiate(p_binding);
                _singletons[p_binding.Concrete] = instance;
            }

            return instance;
        }

        private object Instantiate(Binding p_binding)
        {
            ConstructorInfo constructor = p_binding.Concrete.GetConstructors()
                .OrderByDescending(x => x.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                throw new InvalidOperationException($"Zenject: {p_binding.Concrete.FullName} has no public constructor");
            }

            List<object> arguments = p_binding.Arguments.ToList();
            // Only constructor parameters are filled; unlike Zenject, fields, properties and
            // methods marked Inject are not injected.
            object[] values = constructor.GetParameters().Select(x => GetArgument(x, arguments)).ToArray();
            return constructor.Invoke(values);
        }

        private object GetArgument(ParameterInfo p_parameter, List<object> p_arguments)
        {
            object argument = p_arguments.Find(x => p_parameter.ParameterType.IsInstanceOfType(x));
            if (argument != null)
            {
                p_arguments.Remove(argument);
                return argument;
            }

            return Resolve(p_parameter.ParameterType);
        }
    }
}
