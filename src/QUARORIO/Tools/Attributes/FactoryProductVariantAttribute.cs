using System;
using System.Reflection;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// Registers on a printer class which concrete type stands for a product type (capabilities,
    /// configurations, job settings, advanced paper …). A derived class overrides the variant its
    /// base class registers for the same product type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class FactoryProductVariantAttribute : Attribute
    {
        private readonly Type _productType;
        private readonly Type _variantType;

        public FactoryProductVariantAttribute(Type productType, Type variantType)
        {
            _productType = productType;
            _variantType = variantType;
        }

        public Type ProductType
        {
            get { return _productType; }
        }

        public Type VariantType
        {
            get { return _variantType; }
        }

        /// <summary>
        /// The variant registered for T on the class or, if it registers none, on its nearest base
        /// class; null if none is registered.
        /// </summary>
        public static Type GetProductVariantTypeFor<T>(Type classType)
        {
            for (Type t = classType; t != null; t = t.BaseType)
            {
                foreach (FactoryProductVariantAttribute a in t.GetCustomAttributes(typeof(FactoryProductVariantAttribute), false))
                {
                    if (a.ProductType == typeof(T))
                        return a.VariantType;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the variant registered for T with the constructor that takes the given
        /// arguments. If the variant has no constructor for them, trailing arguments are left
        /// off (an original of another variant is not taken over). default(T) if none is
        /// registered.
        /// </summary>
        public static T CreateProductVariantFor<T>(Type classType, params Object[] args)
        {
            Type variant = GetProductVariantTypeFor<T>(classType);
            if (variant == null)
                return default(T);
            if (args == null)
                args = new Object[] { null };

            for (int count = args.Length; count >= 0; count--)
            {
                ConstructorInfo ctor = FindConstructor(variant, args, count);
                if (ctor == null)
                    continue;
                Object[] used = new Object[count];
                Array.Copy(args, used, count);
                return (T)ctor.Invoke(used);
            }
            throw new MissingMethodException(variant.FullName, ".ctor");
        }

        private static ConstructorInfo FindConstructor(Type variant, Object[] args, int count)
        {
            foreach (ConstructorInfo ctor in variant.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] parameters = ctor.GetParameters();
                if (parameters.Length != count)
                    continue;
                bool fits = true;
                for (int i = 0; i < count && fits; i++)
                {
                    Type p = parameters[i].ParameterType;
                    fits = args[i] == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(args[i]);
                }
                if (fits)
                    return ctor;
            }
            return null;
        }
    }
}
