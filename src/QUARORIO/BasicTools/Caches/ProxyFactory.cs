/*
 * Builds a compiled setter class at run time for a public type, so its properties can be assigned
 * by direct code instead of PropertyInfo.SetValue. CreateProxy first collects the type's public
 * instance properties that have public setters. CreateCodedom turns them into a CodeDOM namespace
 * holding one class, and GenerateAssemblyFromCodedom compiles that namespace in memory against the
 * target's assembly and its loaded references. The compiled class is then instantiated with the
 * same PropertyInfo array it was generated from. Any exception raised along the way is caught and
 * stored in the returned ProxyHolder instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;

namespace QUARORIO.BasicTools.Caches
{
    internal class ProxyFactory
    {
        /// <summary>
        /// Records which stage of CreateProxy failed; the cause name always leads the message, and
        /// the other constructors add either extra text or the wrapped exception.
        /// </summary>
        private class ProxyGenerationException : ApplicationException
        {
            public enum Causes
            {
                NonpublicClass, NoWriteableProperties, CodeGenerationFailed, CodeCompilationFailed, ProxyInstantiationFailed
            }

            public readonly Causes Cause;

            public ProxyGenerationException(Causes cause) : base(cause.ToString())
            {
                Cause = cause;
            }

            public ProxyGenerationException(Causes cause, string message) : base(string.Format("{0} {1}", cause.ToString(), message))
            {
                Cause = cause;
            }

            public ProxyGenerationException(Causes cause, Exception innerException) : base(cause.ToString(), innerException)
            {
                Cause = cause;
            }
        }

        /// <summary>
        /// Plain settable container returned by CreateProxy; HasValidProxy is set true only after
        /// every stage succeeded, and otherwise CreationFailureCausedBy holds the exception that
        /// stopped it.
        /// </summary>
        private class ProxyHolder : IProxyHolder
        {
            private Type _targetType;
            private string _proxyTypeName;
            private Assembly _proxyAssembly;
            private IAccessProxy _proxyInstance;
            private Exception _exception;
            private bool _initialized;

            #region IProxyHolder Members
            public Type TargetType
            {
                get
                {
                    return _targetType;
                }
                set
                {
                    _targetType = value;
                }
            }
            public Assembly ProxyAssembly
            {
                get
                {
                    return _proxyAssembly;
                }
                set
                {
                    _proxyAssembly = value;
                }
            }
            public string ProxyTypeName
            {
                get
                {
                    return _proxyTypeName;
                }
                set
                {
                    _proxyTypeName = value;
                }
            }
            public IAccessProxy ProxyInstance
            {
                get
                {
                    return _proxyInstance;
                }
                set
                {
                    _proxyInstance = value;
                }
            }

            public Exception CreationFailureCausedBy
            {
                get
                {
                    return _exception;
                }
                set
                {
                    _exception = value;
                }
            }

            public bool HasValidProxy
            {
                get
                {
                    return _initialized;
                }
                set
                {
                    _initialized = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// Loaded assemblies keyed by FullName, filled by UpdateLoadedAssemblies and read when
        /// choosing compiler references; entries are never removed, and the first assembly seen for
        /// a name is kept.
        /// </summary>
        private Dictionary<string, Assembly> _allLoadedAssemblies = new Dictionary<string, Assembly>();

        private class ProxyCodedom
        {
            public CodeNamespace CodeDom;
            public string ProxyClassName;
        }

        /// <summary>
        /// Runs the stages in order and stops at the first failure. It never throws to the caller:
        /// every exception, including those from reflection or CreateInstance, lands in the catch
        /// below, so callers must check HasValidProxy before using ProxyInstance.
        /// </summary>
        public IProxyHolder CreateProxy(Type targetClassType)
        {
            ProxyHolder proxyHolder = new ProxyHolder();
            proxyHolder.TargetType = targetClassType;
            try
            {
                // Tests only the Public bit; a nested public type is marked NestedPublic, which
                // lacks that bit, so it is rejected here.
                if ((proxyHolder.TargetType.Attributes & TypeAttributes.Public) == 0)
                {
                    throw new ProxyGenerationException(ProxyGenerationException.Causes.NonpublicClass);
                }
                PropertyInfo[] writeableProperties = GetPropertyListForProxyInitialization(proxyHolder.TargetType);
                // FindAll yields an empty array rather than null when nothing matches, so the
                // length test is the one that fires, e.g. for a type whose properties are all
                // read-only.
                if (writeableProperties == null || writeableProperties.Length == 0)
                {
                    throw new ProxyGenerationException(ProxyGenerationException.Causes.NoWriteableProperties);
                }

                ProxyCodedom proxyCodeDom = null;
                try
                {
                    proxyCodeDom = CreateCodedom(proxyHolder.TargetType, writeableProperties);
                }
                catch (Exception ex1)
                {
                    throw new ProxyGenerationException(ProxyGenerationException.Causes.CodeGenerationFailed, ex1);
                }

                if (proxyCodeDom == null || proxyCodeDom.CodeDom == null)
                {
                    throw new ProxyGenerationException(ProxyGenerationException.Causes.CodeGenerationFailed);
                }

                // The namespace-qualified name, e.g.
                // QUARORIO.BasicTools.Caches.Generated.OrderAccessProxy for a class named Order,
                // is what CreateInstance looks up.
                proxyHolder.ProxyTypeName = proxyCodeDom.ProxyClassName;

                try
                {
                    proxyHolder.ProxyAssembly = GenerateAssemblyFromCodedom(proxyCodeDom.CodeDom, proxyHolder.TargetType.Assembly);
                }
                catch (Exception ex)
                {
                    throw new ProxyGenerationException(ProxyGenerationException.Causes.CodeGenerationFailed, ex);
                }

                if (proxyHolder.ProxyAssembly == null)
                {
                    throw new ProxyGenerationException(ProxyGenerationException.Causes.CodeGenerationFailed);
                }

                // The property array is wrapped in an object[] so it reaches the generated
                // constructor as its single argument; it must be the same array CreateCodedom
                // walked, because the constructor reads it by position.
                object proxyObj = proxyHolder.ProxyAssembly.CreateInstance(proxyHolder.ProxyTypeName, false, BindingFlags.CreateInstance, null, new object[] { writeableProperties },null,null);
                proxyHolder.ProxyInstance = proxyObj as IAccessProxy;
                if (proxyHolder.ProxyInstance == null)
                {
                    throw new ProxyGenerationException(ProxyGenerationException.Causes.ProxyInstantiationFailed);
                }

                proxyHolder.HasValidProxy = true;
            }
            catch (Exception ex)
            {
                // Stores the exception that aborted creation; HasValidProxy stays false because
                // the assignment that sets it was never reached.
                if (proxyHolder.CreationFailureCausedBy == null)
                {
                    proxyHolder.CreationFailureCausedBy = ex;
                }
            }
            return proxyHolder;
        }

        /// <summary>
        /// Returns the C# text that CreateProxy would compile; unlike CreateProxy it skips the
        /// public check and lets any exception reach the caller.
        /// </summary>
        internal string GetSourceCodeForProxy(Type targetClassType)
        {
            PropertyInfo[] writeableProperties = GetPropertyListForProxyInitialization(targetClassType);
            ProxyCodedom proxyCodeDom = CreateCodedom(targetClassType, writeableProperties);
            return GenerateCodeFromCodedom(proxyCodeDom.CodeDom);
        }

        /// <summary>
        /// Keeps properties whose public setter is an instance method. GetProperties without flags
        /// returns public instance and static properties, and GetSetMethod without arguments
        /// returns null for a non-public setter, so those drop out at the null test.
        /// </summary>
        private PropertyInfo[] GetPropertyListForProxyInitialization(Type classType)
        {
            return Array.FindAll(classType.GetProperties(), delegate(PropertyInfo pi)
            {
                if (pi.CanWrite == false)
                    return false;

                MethodInfo setter = pi.GetSetMethod();
                if (setter == null)
                    return false;

                MethodAttributes ma = setter.Attributes;

                if ((ma & MethodAttributes.Static) != 0)
                    return false;

                if ((ma & MethodAttributes.Public) == 0)
                    return false;

                return true;
            });
        }

        /// <summary>
        /// For a class Order with writable Name and Age this builds roughly: class OrderAccessProxy
        /// : IAccessProxy, whose constructor copies allProperties[0] into _propInfoForName and
        /// allProperties[1] into _propInfoForAge. Its SetValue casts obj to Order, tests each
        /// stored PropertyInfo in turn, and on a match assigns the cast value (e.g. casted.Name =
        /// (string)value) and returns true, otherwise ending in return false. The generated code
        /// never reads the index argument.
        /// </summary>
        private static ProxyCodedom CreateCodedom(Type classType, PropertyInfo[] writableProperties)
        {
            string className = classType.Name;
            string proxyClassName = className + "AccessProxy";
            string propertyNameList = "allProperties";
            string castedObjName = "casted";

            CodeNamespace ns = new CodeNamespace("QUARORIO.BasicTools.Caches.Generated");

            CodeTypeDeclaration proxyClassDecl = new CodeTypeDeclaration(proxyClassName);
            proxyClassDecl.IsClass = true;
            proxyClassDecl.BaseTypes.Add(new CodeTypeReference(typeof(IAccessProxy)));
            ns.Types.Add(proxyClassDecl);

            CodeTypeReference paramTypePropertyList = new CodeTypeReference(typeof(PropertyInfo));
            CodeTypeReference paramTypePropertyAsArray = new CodeTypeReference(paramTypePropertyList, 1);
            CodeTypeReference paramTypeObject = new CodeTypeReference(typeof(object));

            CodeConstructor constructor = new CodeConstructor();
            constructor.Attributes = MemberAttributes.Public;

            CodeParameterDeclarationExpression constructorParamList = new CodeParameterDeclarationExpression(paramTypePropertyAsArray, propertyNameList);
            constructor.Parameters.Add(constructorParamList);
            proxyClassDecl.Members.Add(constructor);

            CodeMemberMethod setValue = new CodeMemberMethod();
            setValue.Attributes = MemberAttributes.Public;
            setValue.Name = "SetValue";
            // The return and parameter types are taken from CodedomIAccessProxy; the names prop,
            // obj, value and index are referenced by name in the statements built below.
            setValue.ReturnType = new CodeTypeReference(CodedomIAccessProxy.ReturnType);
            setValue.Parameters.Add(new CodeParameterDeclarationExpression(new CodeTypeReference(CodedomIAccessProxy.Par1PropertyType), "prop"));
            setValue.Parameters.Add(new CodeParameterDeclarationExpression(new CodeTypeReference(CodedomIAccessProxy.Par2ObjectType), "obj"));
            setValue.Parameters.Add(new CodeParameterDeclarationExpression(new CodeTypeReference(CodedomIAccessProxy.Par3ValueType), "value"));
            setValue.Parameters.Add(new CodeParameterDeclarationExpression(new CodeTypeReference(CodedomIAccessProxy.Par4IndexType), "index"));
            proxyClassDecl.Members.Add(setValue);

            CodeArgumentReferenceExpression refParProp = new CodeArgumentReferenceExpression("prop");
            CodeArgumentReferenceExpression refParObj = new CodeArgumentReferenceExpression("obj");
            CodeArgumentReferenceExpression refParValue = new CodeArgumentReferenceExpression("value");
            CodeArgumentReferenceExpression refParIndex = new CodeArgumentReferenceExpression("index");

            // The cast is emitted once at the top, so a non-null obj of an unrelated type throws
            // InvalidCastException even when no property would match.
            setValue.Statements.Add(new CodeVariableDeclarationStatement(classType, castedObjName, new CodeCastExpression(classType, refParObj)));
            CodeVariableReferenceExpression refCastedObj = new CodeVariableReferenceExpression(castedObjName);

            int i = 0;

            CodeConditionStatement firstCStmt = null;

            foreach (PropertyInfo pi in writableProperties)
            {
                string fieldNameForProp = "_propInfoFor" + pi.Name;
                CodeFieldReferenceExpression refPropInfoField = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), fieldNameForProp);

                proxyClassDecl.Members.Add(new CodeMemberField(paramTypePropertyList, fieldNameForProp));

                // Field i receives element i of the constructor argument, tying each field to the
                // PropertyInfo at the same position in writableProperties.
                constructor.Statements.Add(new CodeAssignStatement(refPropInfoField
                    , new CodeIndexerExpression(new CodeArgumentReferenceExpression(propertyNameList), new CodePrimitiveExpression(i))));

                i++;

                CodeConditionStatement thisCStmt = new CodeConditionStatement();
                // The first condition goes straight into the method body; each later one is nested
                // in the previous condition's else branch, so the checks form an if / else-if
                // chain tested in array order.
                if (firstCStmt == null)
                    setValue.Statements.Add(thisCStmt);
                else
                    firstCStmt.FalseStatements.Add(thisCStmt);

                firstCStmt = thisCStmt;
                // IdentityEquality compares references, so only the very PropertyInfo objects
                // stored at construction match; a separate but equal PropertyInfo falls through to
                // return false.
                thisCStmt.Condition = new CodeBinaryOperatorExpression(refPropInfoField, CodeBinaryOperatorType.IdentityEquality, refParProp);
                thisCStmt.TrueStatements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(refCastedObj, pi.Name), new CodeCastExpression(pi.PropertyType, refParValue)));
                thisCStmt.TrueStatements.Add(new CodeMethodReturnStatement(new CodePrimitiveExpression(true)));
            }

            // Reached when no stored PropertyInfo matched, telling the caller the proxy did not
            // handle the property.
            setValue.Statements.Add(new CodeMethodReturnStatement(new CodePrimitiveExpression(false)));

            ProxyCodedom proxyCodeDom = new ProxyCodedom();
            proxyCodeDom.CodeDom = ns;
            proxyCodeDom.ProxyClassName = ns.Name + "." + proxyClassName;

            return proxyCodeDom;
        }

        private string GenerateCodeFromCodedom(CodeNamespace cns)
        {
            StringBuilder sb = new StringBuilder();
            System.IO.TextWriter tw = new System.IO.StringWriter(sb);
            CSharpCodeProvider codeProv = new CSharpCodeProvider();
            ICodeGenerator codeGen = codeProv.CreateGenerator(tw);
            CodeGeneratorOptions options = new CodeGeneratorOptions();
            codeGen.GenerateCodeFromNamespace(cns, tw, options);
            return sb.ToString();
        }

        /// <summary>
        /// Adds each assembly now loaded in the AppDomain that is not yet keyed by its FullName, so
        /// assemblies loaded since the previous compilation can be found as references.
        /// </summary>
        private void UpdateLoadedAssemblies()
        {
            foreach (Assembly ass in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (_allLoadedAssemblies.ContainsKey(ass.FullName) == false)
                {
                    _allLoadedAssemblies.Add(ass.FullName, ass);
                }
            }
        }

        /// <summary>
        /// References the target assembly file, each of its referenced assemblies that is currently
        /// loaded (one not loaded is skipped), and the assembly holding IAccessProxy, the last
        /// added only if not already listed.
        /// </summary>
        private Assembly GenerateAssemblyFromCodedom(CodeNamespace cns, Assembly referencedAssembly)
        {
            CSharpCodeProvider provider = new CSharpCodeProvider();
            CompilerParameters parameters = new CompilerParameters();
            parameters.ReferencedAssemblies.Add(referencedAssembly.Location);
            UpdateLoadedAssemblies();
            foreach (AssemblyName an in referencedAssembly.GetReferencedAssemblies())
            {
                Assembly assembly = null;
                if (_allLoadedAssemblies.TryGetValue(an.FullName, out assembly))
                {
                    parameters.ReferencedAssemblies.Add(assembly.Location);
                }
            }

            if (parameters.ReferencedAssemblies.Contains(typeof(IAccessProxy).Assembly.Location) == false)
            {
                parameters.ReferencedAssemblies.Add(typeof(IAccessProxy).Assembly.Location);
            }

            parameters.GenerateInMemory = true;
            parameters.IncludeDebugInformation = true;
            CodeCompileUnit unit = new CodeCompileUnit();
            unit.Namespaces.Add(cns);
            CompilerResults results = provider.CompileAssemblyFromDom(parameters, unit);
            // Only the first compiler error is carried in the exception; CreateProxy wraps it as
            // CodeGenerationFailed.
            if (results.Errors.HasErrors)
            {
                throw new ApplicationException(results.Errors[0].ToString());
            }
            return results.CompiledAssembly;
        }
    }
}
