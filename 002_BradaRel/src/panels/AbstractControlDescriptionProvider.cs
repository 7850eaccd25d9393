/*
 * Makes component-model lookups of TAbstract resolve to TBase, for both the reported reflection
 * type and created instances, so tooling can handle an abstract type through a concrete one; other
 * types go to the provider registered for TAbstract.
 */
using System;
using System.ComponentModel;

namespace BradaRel.panels
{
    internal class AbstractControlDescriptionProvider<TAbstract, TBase> : TypeDescriptionProvider
    {
        /// <summary>
        /// Wraps that existing provider as the parent, so unmatched requests keep its behaviour.
        /// </summary>
        public AbstractControlDescriptionProvider()
            : base(TypeDescriptor.GetProvider(typeof(TAbstract)))
        {
        }
        public override Type GetReflectionType(Type objectType, object instance)
        {
            if (objectType == typeof(TAbstract))
                return typeof(TBase);
            return base.GetReflectionType(objectType, instance);
        }
        public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
        {
            if (objectType == typeof(TAbstract))
                objectType = typeof(TBase);
            return base.CreateInstance(provider, objectType, argTypes, args);
        }
    }
}
