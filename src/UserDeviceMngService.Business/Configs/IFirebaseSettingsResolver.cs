/*
 * Contract for fetching the FirebaseSettings of one application id asynchronously.
 */
using System.Threading.Tasks;

namespace GALREVAN.UserDeviceMngService.Business.Configs;

public interface IFirebaseSettingsResolver
{
    Task<FirebaseSettings> GetFirebaseSettings(string applicationId);
}
