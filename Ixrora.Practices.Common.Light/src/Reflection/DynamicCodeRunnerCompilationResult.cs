/*
 * Collects the result of a compilation: the generated assembly and any error messages, with the
 * error list created only when the first error is added.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Ixrora.Practices.Common.Light.Reflection
{
    public class DynamicCodeRunnerCompilationResult
    {
        private Assembly _GeneratedAssembly;

        public Assembly GeneratedAssembly
        {
            get { return _GeneratedAssembly; }
            set { _GeneratedAssembly = value; }
        }

        public IEnumerable<string> Errors
        {
            get
            {
                // This is null, not empty, until AddError has been called once, so callers should
                // test HasErrors before enumerating.
                return _errors;
            }
        }

        public void AddError(string error)
        {
            if (_errors == null)
                _errors = new List<string>();

            _errors.Add(error);
        }

        public bool HasErrors
        {
            get { return _errors != null && _errors.Count > 0; }
        }


        private IList<string> _errors = null;
    }
}
