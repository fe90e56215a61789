/*
 * Base for an expression that yields true or false, such as the one that enables a rule; the
 * library's caller supplies the concrete expression.
 */
namespace Ixrora.Practices.Common.Light.Expressions
{
    public abstract class BooleanExpressionBase
    {
        public abstract bool Evaluate();
    }
}
