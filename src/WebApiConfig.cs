/*
 * Maps Web API requests of the form api/{controller}/{id}, with id optional, under the route named
 * DefaultApi.
 */
using System.Web.Http;

namespace Scheduler_Web
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute(
                "DefaultApi",
                "api/{controller}/{id}",
                new { id = RouteParameter.Optional });
        }
    }
}
