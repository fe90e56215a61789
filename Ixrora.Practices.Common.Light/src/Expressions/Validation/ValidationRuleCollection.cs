/*
 * A serializable, ordered CustomList that holds validation rules built on ValidationRuleBase.
 */
using System;
using Ixrora.Practices.Common.Light.Collections;

namespace Ixrora.Practices.Common.Light.Expressions.Validation
{
    [Serializable]
    public class ValidationRuleCollection: CustomList<ValidationRuleBase>
    {
        public ValidationRuleCollection():base()
        {
        }
    }
}
