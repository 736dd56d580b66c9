/*
 * Resolves Firebase settings per application by asking configuration, through the GetSetting
 * extension, for the FirebaseConfig entry of the given application id.
 */
using Microsoft.Extensions.Configuration;
using GALREVAN.Framework.Configuration;
using System.Threading.Tasks;

namespace GALREVAN.UserDeviceMngService.Business.Configs;

public class FirebaseSettingsResolver : IFirebaseSettingsResolver
{
    private const string FirebaseSettingsKey = "FirebaseConfig";

    private readonly IConfiguration _configuration;

    public FirebaseSettingsResolver(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    /// <summary>
    /// Nothing is awaited, so the work runs synchronously and the caller gets an already completed
    /// task.
    /// </summary>
    public async Task<FirebaseSettings> GetFirebaseSettings(string applicationId)
    {
        var firebaseSettings = _configuration.GetSetting<FirebaseSettings>(applicationId, FirebaseSettingsKey);
        return firebaseSettings;
    }
}
