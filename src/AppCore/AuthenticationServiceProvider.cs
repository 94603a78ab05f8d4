using System.Security.Claims;
using Furion;

namespace CALNELIA.AppCore.Dataview
{
    /// <summary>
    /// 认证服务
    /// </summary>
    public static class AuthenticationServiceProvider
    {
        /// <summary>
        /// 当前登录用户 Id，未登录为 null
        /// </summary>
        public static string GetAuthUserId() => App.HttpContext.User.FindFirstValue(ClaimTypes.NameIdentifier);
    }
}
