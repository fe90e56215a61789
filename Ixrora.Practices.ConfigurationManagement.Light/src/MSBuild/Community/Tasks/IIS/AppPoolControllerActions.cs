/*
 * Lists the four actions that can be applied to an application pool.
 */
using System.DirectoryServices;

namespace MSBuild.Community.Tasks.IIS
{
    public enum AppPoolControllerActions
    {
        Start,
        Stop,
        Restart,
        Recycle
    }
}
