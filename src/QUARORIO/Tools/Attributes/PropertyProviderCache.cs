/*
 * Keeps one property provider per object, keyed by the object itself, and creates each provider on
 * the first request for it. Objects that implement IPropertyProviderBuilder build their own
 * provider and get the shared reflection provider as a base; every other object gets that shared
 * reflection provider directly.
 */
using System.Collections.Generic;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// Caches property providers for a runtime object
    /// </summary>
    public class PropertyProviderCache
    {
        private IPropertyProvider _reflectionProvider = null;
        /// <summary>
        /// Keys compare by the objects' own Equals and GetHashCode; no entry is ever removed.
        /// </summary>
        private Dictionary<object, IPropertyProvider> _providers = new Dictionary<object, IPropertyProvider>();

        public IPropertyProvider GetPropertyProvider(object obj)
        {
            IPropertyProvider provider;
            // Dictionary lookup throws ArgumentNullException when obj is null.
            if (!_providers.TryGetValue(obj, out provider))
            {
                if (obj is IPropertyProviderBuilder)
                {
                    provider = ((IPropertyProviderBuilder)obj).GetPropertyProvider(ReflectionProvider);
                }
                else
                {
                    provider = ReflectionProvider;
                }
                _providers.Add(obj, provider);
            }
            return provider;
        }

        private IPropertyProvider ReflectionProvider
        {
            // Created lazily once, then shared by every object that has no builder of its own.
            get
            {
                if (_reflectionProvider == null)
                {
                    _reflectionProvider = new PropertyProviderByReflection();
                }
                return _reflectionProvider;
            }
        }
    }
}
