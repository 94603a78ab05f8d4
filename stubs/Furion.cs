// Furion 框架的替代品（stand-in）：只含 src 调用的成员，按调用方自行编写。
using Furion.DynamicApiController;
using Microsoft.AspNetCore.Mvc.ApplicationModels;

namespace Furion.DynamicApiController
{
    /// <summary>动态 API 控制器标记</summary>
    public interface IDynamicApiController { }
}

namespace Furion
{
    /// <summary>全局应用</summary>
    public static class App
    {
        private static readonly HttpContextAccessor Accessor = new();

        public static HttpContext HttpContext => Accessor.HttpContext;
    }

    /// <summary>动态 API 路由：控制器默认 api/[controller]，动作默认 [action]</summary>
    public class DynamicApiConvention : IControllerModelConvention
    {
        public void Apply(ControllerModel controller)
        {
            if (!typeof(IDynamicApiController).IsAssignableFrom(controller.ControllerType)) return;
            foreach (var s in controller.Selectors) s.AttributeRouteModel ??= new() { Template = "api/[controller]" };
            foreach (var s in controller.Actions.SelectMany(a => a.Selectors)) s.AttributeRouteModel ??= new() { Template = "[action]" };
        }
    }
}

namespace Microsoft.AspNetCore.Mvc
{
    /// <summary>接口分组</summary>
    public class ApiDescriptionSettingsAttribute : Attribute
    {
        /// <summary>
        /// The group name is discarded in this stub, while Furion uses it to group the controller's
        /// endpoints in its generated API documentation.
        /// </summary>
        public ApiDescriptionSettingsAttribute(string group) { }
        public int Order { get; set; }
    }

    /// <summary>参数来自查询字符串</summary>
    public class QueryParametersAttribute : Attribute { }

    /// <summary>规范化结果</summary>
    public class UnifyProviderAttribute : Attribute
    {
        public UnifyProviderAttribute(string name) { }
    }
}

namespace Microsoft.AspNetCore.Http
{
    /// <summary>Furion 扩展</summary>
    public static class FurionExtensions
    {
        /// <summary>注册动态 API 路由与 HttpContext 访问器</summary>
        public static IMvcBuilder AddDynamicApiControllers(this IMvcBuilder mvc)
        {
            mvc.Services.AddHttpContextAccessor();
            return mvc.AddMvcOptions(o => o.Conventions.Add(new Furion.DynamicApiConvention()));
        }

        /// <summary>远程 IPv4 地址</summary>
        public static string GetRemoteIpAddressToIPv4(this HttpContext context) => context.Connection.RemoteIpAddress?.MapToIPv4().ToString();
    }
}
