/*
 * Settings bound from configuration; the messaging service reads FirebaseJsonKey for credentials
 * and NotificationImageUrl for notification images.
 */
namespace GALREVAN.UserDeviceMngService.Business.Configs;

public class FirebaseSettings
{
    public string ApiKey { get; set; }
    public string ProjectId { get; set; }
    public string MessagingSenderId { get; set; }
    public string AppId { get; set; }
    public string FirebaseJsonKey { get; set; }
    public string NotificationImageUrl { get; set; }
}
