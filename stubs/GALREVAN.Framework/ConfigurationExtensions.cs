// Stand-in for GALREVAN.Framework's GetSetting, which is not to be had here.
using Microsoft.Extensions.Configuration;

namespace GALREVAN.Framework.Configuration;

public static class ConfigurationExtensions
{
    public static T GetSetting<T>(this IConfiguration configuration, string applicationId, string key)
    {
        return configuration.GetSection($"{key}:{applicationId}").Get<T>();
    }
}
