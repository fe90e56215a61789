/*
 * Evaluates a rule only while its optional enabling expression holds. A disabled rule passes,
 * returning true without running its check.
 */
namespace Ixrora.Practices.Common.Light.Expressions
{
    public abstract class RuleBase
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private BooleanExpressionBase _Enabled;

        public BooleanExpressionBase Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        public bool Evaluate()
        {
            bool _ret = true;

            // A null Enabled counts as enabled.
            if (Enabled == null || Enabled.Evaluate())
            {
                _ret = EvaluateIternal();
            }

            return _ret;
        }

        /// <summary>
        /// Returns false unless a subclass overrides it.
        /// </summary>
        protected virtual bool EvaluateIternal()
        {
            return false;
        }
    }
}
