/*
 * Hands out ResourceManager instances from a two-level map, assembly first and base name second,
 * creating each on first request and returning the same one afterwards.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace QUARORIO.BasicTools.Caches
{
    /// <summary>
    /// Keeps one ResourceManager per assembly and base name, so repeated lookups reuse the same
    /// manager and its loaded resource sets. The dictionaries are accessed under a single lock.
    /// </summary>
    internal class ResourceManagerCache
    {
        private static Dictionary<Assembly, AssemblyCacheItem> _cacheAssembly = new Dictionary<Assembly, AssemblyCacheItem>();

        private class AssemblyCacheItem
        {
            private Assembly _assembly;
            /// <summary>
            /// Uses the default string comparer, which is case-sensitive, so base names differing
            /// only in case get separate managers.
            /// </summary>
            private Dictionary<string, ResourceManager> _cacheBaseNames = new Dictionary<string, ResourceManager>();

            public AssemblyCacheItem(Assembly assembly)
            {
                _assembly = assembly;
            }

            /// <summary>
            /// Has no lock of its own; it is reached only from GetResourceManager while the
            /// _cacheAssembly lock is held, and that lock also guards this dictionary.
            /// </summary>
            public ResourceManager GetResourceManager(string baseName)
            {
                ResourceManager result = null;
                if (_cacheBaseNames.TryGetValue(baseName, out result) == false)
                {
                    result = new ResourceManager(baseName, _assembly);
                    _cacheBaseNames.Add(baseName, result);
                }

                return result;
            }
        }


        public static ResourceManager GetResourceManager(string baseName, Assembly assembly)
        {
            lock (_cacheAssembly)
            {
                return GetOrCreateCacheItem(assembly).GetResourceManager(baseName);
            }
        }

        /// <summary>
        /// Expects the caller to hold the _cacheAssembly lock already.
        /// </summary>
        private static AssemblyCacheItem GetOrCreateCacheItem(Assembly assembly)
        {
            AssemblyCacheItem result = null;
            if (_cacheAssembly.TryGetValue(assembly, out result) == false)
            {
                result = new AssemblyCacheItem(assembly);
                _cacheAssembly.Add(assembly, result);
            }

            return result;
        }
    }
}
