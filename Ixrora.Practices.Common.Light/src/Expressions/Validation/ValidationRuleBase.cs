/*
 * An abstract base that places validation rules under RuleBase.
 */
namespace Ixrora.Practices.Common.Light.Expressions.Validation
{
    public abstract class ValidationRuleBase : RuleBase
    {
		protected ValidationRuleBase() : base()
		{
		}
    }
}
