/*
 * Web controller context that passes the control name to GenericControlContext.
 */
namespace LorreNor.GenericPlatform
{
    class WebControllerContext : GenericControlContext
    {
        public WebControllerContext(string controlName) : base(controlName)
        {
        }
    }
}
