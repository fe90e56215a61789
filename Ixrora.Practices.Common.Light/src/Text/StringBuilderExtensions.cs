/*
 * Appends a value and, unless it is the last one, a delimiter, so writing "a" and then "b" with
 * "," gives "a,b".
 */
using System.Linq;
using System.Text;

namespace Ixrora.Practices.Common.Light.Text
{
    public static class StringBuilderExtensions
    {
        public static void AppendDelimiter(this StringBuilder sb, string value, string delimiter, bool isLast)
        {
            sb.Append(value);
            if (!isLast)
                sb.Append(delimiter);
        }
    }
}
