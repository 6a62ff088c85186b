// Stand-in for Zenject's fluent binders (Zenject/Extenject, not available outside Unity).
using System;

namespace Zenject
{
    public class Binding
    {
        internal Type[] Contracts { get; }
        internal Type Concrete { get; private set; }
        internal object Instance { get; private set; }
        internal bool HasInstance { get; private set; }
        internal bool IsSingle { get; private set; }
        internal bool IsNonLazy { get; private set; }
        internal object[] Arguments { get; private set; } = Array.Empty<object>();

        internal Binding(Type[] p_contracts, Type p_concrete)
        {
            Contracts = p_contracts;
            Concrete = p_concrete;
        }

        public Binding To<TConcrete>()
        {
            Concrete = typeof(TConcrete);
            return this;
        }

        public Binding FromInstance(object p_instance)
        {
            Instance = p_instance;
            HasInstance = true;
            return this;
        }

        public Binding AsSingle()
        {
            IsSingle = true;
            return this;
        }

        public Binding WithArguments(params object[] p_arguments)
        {
            Arguments = p_arguments;
            return this;
        }

        public void NonLazy()
        {
            IsNonLazy = true;
        }
    }
}
