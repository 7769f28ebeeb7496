/*
 * Registers HandleErrorAttribute globally, so unhandled MVC action exceptions render the shared
 * Error view when custom errors are enabled.
 */
using System.Web.Mvc;

namespace Scheduler_Web
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
