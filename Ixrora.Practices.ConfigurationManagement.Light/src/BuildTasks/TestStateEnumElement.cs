/*
 * NAnt element that carries one required test state, given by its value attribute.
 */
using NAnt.Core;
using NAnt.Core.Attributes;

using Ixrora.Practices.ConfigurationManagement.Light.Tests;


namespace Ixrora.Practices.ConfigurationManagement.Light.BuildTasks
{
    public class TestStateEnumElement : Element
    {
        private TestStateEnum value;

		[TaskAttribute("value", Required = true)]
		public TestStateEnum Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
