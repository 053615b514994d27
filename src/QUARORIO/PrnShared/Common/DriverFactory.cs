using System;
using System.Collections.Generic;
using System.Reflection;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// Finds the installed-printer types by their InitializationAttribute, creates printers by type id
    /// and keeps one model instance per model type, shared by all printers of that model.
    /// </summary>
    public static class DriverFactory
    {
        private static readonly object s_lock = new object();
        private static Dictionary<Guid, Type> s_typesById;
        private static readonly Dictionary<Type, IPrinterModel> s_models = new Dictionary<Type, IPrinterModel>();

        /// <summary>
        /// The type registered under the printer type id, or null when there is none.
        /// </summary>
        public static Type GetTypeByGuid(Guid printerTypeId)
        {
            Type type;
            return TypesById.TryGetValue(printerTypeId, out type) ? type : null;
        }

        /// <summary>
        /// A new installed printer of the registered type, or null for an unknown id.
        /// </summary>
        public static IInstalledPrinter CreateByGuid(Guid printerTypeId)
        {
            Type type = GetTypeByGuid(printerTypeId);
            return type == null ? null : (IInstalledPrinter)Activator.CreateInstance(type, true);
        }

        public static IPrinterModel ModelByGuid(Guid printerTypeId)
        {
            Type type = GetTypeByGuid(printerTypeId);
            return type == null ? null : ModelByInstalledPrinter(type);
        }

        /// <summary>
        /// The model named by the type's InitializationAttribute; created on first request, then
        /// shared. Null when the type carries no attribute.
        /// </summary>
        public static IPrinterModel ModelByInstalledPrinter(Type installedPrinterType)
        {
            InitializationAttribute init = GetInitialization(installedPrinterType);
            if (init == null || init.ModelType == null)
                return null;

            lock (s_lock)
            {
                IPrinterModel model;
                if (!s_models.TryGetValue(init.ModelType, out model))
                {
                    model = (IPrinterModel)Activator.CreateInstance(init.ModelType, true);
                    s_models.Add(init.ModelType, model);
                }
                return model;
            }
        }

        private static InitializationAttribute GetInitialization(Type type)
        {
            return (InitializationAttribute)Attribute.GetCustomAttribute(type, typeof(InitializationAttribute), false);
        }

        private static Dictionary<Guid, Type> TypesById
        {
            get
            {
                lock (s_lock)
                {
                    if (s_typesById == null)
                    {
                        Dictionary<Guid, Type> types = new Dictionary<Guid, Type>();
                        foreach (Type type in GetLoadableTypes(typeof(DriverFactory).Assembly))
                        {
                            InitializationAttribute init = GetInitialization(type);
                            if (init != null && !type.IsAbstract && typeof(IInstalledPrinter).IsAssignableFrom(type))
                                types[init.Id] = type;
                        }
                        s_typesById = types;
                    }
                    return s_typesById;
                }
            }
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return Array.FindAll(ex.Types, t => t != null);
            }
        }
    }
}
