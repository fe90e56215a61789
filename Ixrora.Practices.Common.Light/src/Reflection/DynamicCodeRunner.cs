/*
 * Compiles a caller's code snippet into an in-memory C# assembly and runs it. ExecuteCode calls
 * CompileCode, which asks CreateCode to wrap the snippet as the body of a public Run method on
 * DynamicCodeRun.DynamicCodeClass. CreateCode gives that method one typed parameter per argument,
 * and CompileCode caches the result by the ToMD5Hash of that source. ExecuteCode then creates the
 * class, passes the argument values in order and checks the return value against T.
 * DynamicCodeRunnerArguments carries the inputs, and DynamicCodeRunnerResult gathers compilation
 * errors, execution errors and the value.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Linq;
using Ixrora.Practices.Common.Light.Text;

namespace Ixrora.Practices.Common.Light.Reflection
{
    /// <summary>
    /// Input for one run: the snippet, the arguments (their order becomes the Run parameter order),
    /// extra using namespaces, and assembly paths to reference.
    /// </summary>
    public class DynamicCodeRunnerArguments
    {
        private readonly DynamicCodeArgumentCollection _arguments = new DynamicCodeArgumentCollection();
        private readonly List<string> _imports = new List<string>();
        private readonly List<string> _referencedAssemblies = new List<string>();
        private string _expression;
        private bool _addReturnExpression;

        public DynamicCodeArgumentCollection Arguments
        {
            get { return _arguments; }
        }

        public string CodeToRun
        {
            get { return _expression; }
            set { _expression = value; }
        }

        public List<string> Imports
        {
            get { return _imports; }
        }

        public List<string> ReferencedAssemblies
        {
            get { return _referencedAssemblies; }
        }

        public bool AddReturnExpression
        {
            get
            {
                return _addReturnExpression;
            }
            set
            {
                _addReturnExpression = value;
            }
        }
    }

    public class DynamicCodeRunnerResult<T>
    {
        /// <summary>
        /// Holds execution errors only. Compilation errors live on CompilationResult, and
        /// GetAllErrors combines the two.
        /// </summary>
        private IList<string> _errors = null;
        private DynamicCodeRunnerCompilationResult _compilationResult;
        private DynamicCodeRunnerArguments _arguments;
        private T _returnValue;

        /// <summary>
        /// Returns null, not an empty sequence, when there are no errors. Otherwise compilation
        /// errors come before execution errors.
        /// </summary>
        public IEnumerable<string> GetAllErrors()
        {
            List<string> errs = null;
            if (HasErrors)
            {
                errs = new List<string>();

                if (HasCompilationErrors)
                    errs.AddRange(CompilationResult.Errors);

                if (HasExecutionErrors)
                {
                    errs.AddRange(_errors);
                }
            }

            return errs;
        }

        public void AddError(string error)
        {
            if (_errors == null)
                _errors = new List<string>();

            _errors.Add(error);
        }

        public bool HasErrors
        {
            get
            {
                return HasExecutionErrors || HasCompilationErrors;
            }
        }

        public bool HasExecutionErrors
        {
            get { return _errors != null && _errors.Count > 0; }
        }

        public bool HasCompilationErrors
        {
            get { return CompilationResult != null && CompilationResult.HasErrors; }
        }

        public DynamicCodeRunnerCompilationResult CompilationResult
        {
            get { return _compilationResult; }
            set { _compilationResult = value; }
        }

        public DynamicCodeRunnerArguments Arguments
        {
            get { return _arguments; }
            private set { _arguments = value; }
        }

        public T ReturnValue
        {
            get
            {
                return _returnValue;
            }
            set
            {
                _returnValue = value;
            }
        }

        public DynamicCodeRunnerResult(DynamicCodeRunnerArguments arguments)
        {
            Arguments = arguments;
        }
    }

    public class DynamicCodeRunner
    {
        private const string METHOD_NAME = "Run";
        private const string NAMESPACE = "DynamicCodeRun";
        private const string CLASS_NAME = "DynamicCodeClass";

        /// <summary>
        /// Shared by all callers for the life of the process. Entries are only ever added, and only
        /// successful compilations are stored. It is safe to read while another thread adds.
        /// </summary>
        private readonly static ConcurrentDictionary<string, DynamicCodeRunnerCompilationResult> _cachedAssemblies = new ConcurrentDictionary<string, DynamicCodeRunnerCompilationResult>();

        public static int CachedAssembliesCount
        {
            get
            {
                return _cachedAssemblies.Count;
            }
        }

        public static DynamicCodeRunnerCompilationResult CompileCode<T>(DynamicCodeRunnerArguments args)
        {
            DynamicCodeRunnerCompilationResult result = null;

            // The source is generated before the lookup because the cache key is derived from it,
            // so two calls that produce identical source share one assembly.
            StringBuilder code = CreateCode<T>(NAMESPACE, CLASS_NAME, args);

            string codeStr = code.ToString();

            string key = codeStr.ToMD5Hash();

            // The key is checked once without the lock and again inside it, so only one thread
            // compiles a given source while the others wait and then take the cached result.
            if (!_cachedAssemblies.TryGetValue(key, out result))
            {
                lock (_cachedAssemblies)
                {
                    if (!_cachedAssemblies.TryGetValue(key, out result))
                    {
                        result = new DynamicCodeRunnerCompilationResult();
                        CodeDomProvider prov = CodeDomProvider.CreateProvider("CSharp");
                        CompilerParameters p = new CompilerParameters();
                        p.ReferencedAssemblies.Add("System.dll");
                        // The library's own assembly is referenced so snippets can use its types.
                        p.ReferencedAssemblies.Add(typeof(DynamicCodeRunner).Assembly.Location);

                        // References are not part of the cache key, so identical source with
                        // different references reuses the first assembly.
                        p.ReferencedAssemblies.Add(typeof(Enumerable).Assembly.Location);

                        if (args.ReferencedAssemblies != null && args.ReferencedAssemblies.Count > 0)
                        {
                            foreach (string item in args.ReferencedAssemblies)
                            {
                                p.ReferencedAssemblies.Add(item);
                            }
                        }
                        p.GenerateInMemory = true;
                        CompilerResults res = prov.CompileAssemblyFromSource(p, codeStr);
                        prov.Dispose();

                        // A failed compilation is returned but not cached, so the same source is
                        // recompiled on every call. Only entries that are not warnings are
                        // recorded.
                        if (res.Errors.HasErrors)
                        {
                            foreach (CompilerError err in res.Errors)
                            {
                                if (!err.IsWarning)
                                {
                                    result.AddError(string.Format("Num:{0} L:{1} C:{2} Msg:{3}", err.ErrorNumber, err.Line, err.Column, err.ErrorText));
                                }
                            }
                        }
                        else if (!_cachedAssemblies.ContainsKey(key))
                        {
                            result.GeneratedAssembly = res.CompiledAssembly;
                            _cachedAssemblies.TryAdd(key, result);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a class whose Run method returns T. Each argument becomes a parameter typed from
        /// its value's runtime type, or from ValueType when the value is null.
        /// </summary>
        private static StringBuilder CreateCode<T>(string ns, string className, DynamicCodeRunnerArguments args)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("using System;");
            sb.AppendLine("using System.Linq;");
            sb.AppendLine("using System.Collections.Generic;");
            sb.AppendLine("using Ixrora.Practices.Common.Light;");
            sb.AppendLine("using System.ComponentModel;");

            if (args.Imports != null && args.Imports.Count > 0)
            {
                sb.AppendLine();
                foreach (string item in args.Imports)
                {
                    sb.AppendLine(string.Format("using {0};", item));
                }
            }

            sb.AppendLine();
            sb.AppendLine(string.Format("namespace {0}", ns));
            sb.AppendLine("{");

            sb.AppendLine(string.Format("public class {0}", className));
            sb.AppendLine("{");

            Type returnType = typeof(T);
            string typeName = GetTypeFullName(returnType);

            sb.Append(string.Format("public {0} {1}(", typeName, METHOD_NAME));
            if (args.Arguments != null && args.Arguments.Count > 0)
            {
                foreach (DynamicCodeArgument item in args.Arguments)
                {
                    Type argType = item.Value != null ? item.Value.GetType() : item.ValueType;
                    if (argType == null)
                        throw new InvalidOperationException(string.Format("Please specify the Value or the Value Type for the argument named \"{0}\"!", item.Name));

                    string argTypeName = GetTypeFullName(argType);

                    // Parameters are joined with ", ", and IsLastItem decides whether a separator
                    // follows.
                    sb.AppendDelimiter(string.Format("{0} {1}", argTypeName, item.Name), ", " , args.Arguments.IsLastItem(item));
                }
            }
            sb.AppendLine(") {");

            string code = args.CodeToRun;
            // With AddReturnExpression set and a non-void T, the snippet "a + b" with T as int
            // becomes "return a + b;". Without the flag, the snippet is inserted as written and
            // must contain its own return statement.
            if (ShouldAddCommaToExpression(args.CodeToRun) && args.AddReturnExpression)
            {
                code = string.Format("{0};", args.CodeToRun);
            }
          
            if(ShouldAddReturnToExpression(args.CodeToRun) &&  !returnType.Equals(typeof(void)) && args.AddReturnExpression)
            {
                code = string.Format("return {0}",code);
            }

            sb.AppendLine(code);

            sb.AppendLine("}");
            sb.AppendLine("}");
            sb.AppendLine("}");
            return sb;
        }

        /// <summary>
        /// Writes a type name in C# syntax. For example, List&lt;int&gt; has a FullName starting
        /// "System.Collections.Generic.List`1[["; it is cut at the backtick and joined with the
        /// arguments, each written the same way, to give "System.Collections.Generic.List&lt;System.Int32&gt;".
        /// </summary>
        private static string GetTypeFullName(Type type)
        {
            if (!type.IsGenericType)
                return type.FullName;
            else
            {
                int idxSplit = type.FullName.IndexOf('`');
                string genericName = type.FullName.Substring(0, idxSplit);
                string genericTypeArgsStr = string.Empty;

                Type[] typeArgs = type.GetGenericArguments();
                for (int i = 0; i < typeArgs.Length; i++)
                {
                    genericTypeArgsStr += GetTypeFullName(typeArgs[i]) + ",";
                }

                // Drops the trailing comma left by the loop.
                genericTypeArgsStr = genericTypeArgsStr.Substring(0, genericTypeArgsStr.LastIndexOf(","));
                return string.Format("{0}<{1}>", genericName, genericTypeArgsStr);
            }
        }

        public static bool ShouldAddCommaToExpression(string codeExp)
        {
            return !codeExp.EndsWith(";") || !codeExp.EndsWith("}");
        }
        public static bool ShouldAddReturnToExpression(string codeExp)
        {
            return true;
        }
       
        /// <summary>
        /// When compilation fails, the errors stay on CompilationResult and no instance is created.
        /// Exceptions thrown by the snippet are not caught here; InvokeMember raises them wrapped
        /// in a TargetInvocationException.
        /// </summary>
        public static DynamicCodeRunnerResult<T> ExecuteCode<T>(DynamicCodeRunnerArguments args)
        {
            DynamicCodeRunnerCompilationResult compileResult = CompileCode<T>(args);
            DynamicCodeRunnerResult<T> result = new DynamicCodeRunnerResult<T>(args);

            result.CompilationResult = compileResult;

            if (!compileResult.HasErrors)
            {
                string className = string.Format("{0}.{1}", DynamicCodeRunner.NAMESPACE, CLASS_NAME);

                object runner = compileResult.GeneratedAssembly.CreateInstance(className);
                if (runner != null)
                {
                    object[] parms = null;

                    if (args.Arguments != null)
                    {
                        parms = new object[args.Arguments.Count];
                        for (int i = 0; i < args.Arguments.Count; i++)
                        {
                            // Values are passed in the same order CreateCode used to declare the
                            // parameters.
                            parms[i] = args.Arguments[i].Value;
                        }
                    }

                    object ret = runner.GetType().InvokeMember(METHOD_NAME, BindingFlags.InvokeMethod, null, runner, parms);
                    Type returnType = typeof(T);
                    if (ret != null && !typeof(void).IsAssignableFrom(returnType))
                    {
                        // A null result leaves ReturnValue at default(T) with no error. Otherwise
                        // the boxed value is unboxed to T only when the is test passes.
                        if (ret is T)
                        {
                            result.ReturnValue = (T)ret;
                        }
                        else
                            result.AddError(string.Format("Result from type \"{0}\" its not assignable to type \"{1}\"!", ret.GetType().FullName,returnType.FullName));
                    }
                }
                else result.AddError("Couldn't load class.");
            }

            return result;
        }
    }
}
