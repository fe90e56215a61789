/*
 * A named argument for a view, whose value is any IMVCViewArgumentValue; both properties are plain
 * read/write with no checks.
 */
namespace Ixrora.Practices.Common.Light.MVC.View
{
    public class MVCViewArgument
    {
        private string _name;
        private IMVCViewArgumentValue _value;

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public IMVCViewArgumentValue Value
        {
            get { return _value; }
            set { _value = value; }
        }

    }
}
