/*
 * Lists result types dynamic code can return, numbered from 0 in declaration order.
 */
namespace Ixrora.Practices.Common.Light.Reflection
{
	/// <summary>
	/// Tipos de retorno
	/// </summary>
    public enum DynamicCodeReturnType
    { 
        ReturnString,
        ReturnInteger,
        ReturnDouble,
        ReturnDateTime,
        ReturnObject,
        ReturnBoolean
    }
}
