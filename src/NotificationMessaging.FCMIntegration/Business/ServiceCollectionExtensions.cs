/*
 * Binds the FirebaseSettings configuration section once at startup and registers it as a
 * singleton. The settings resolver and the FCM messaging service are registered as scoped, so each
 * scope gets a new FCMMessagingService that shares that one settings object.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.NotificationMessaging.Business;
using GALREVAN.UserDeviceMngService.Business;
using GALREVAN.UserDeviceMngService.Business.Configs;

namespace GALREVAN.NotificationMessaging.FCMIntegration.Business
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection RegisterFirebaseCloudMessasingComponents(this IServiceCollection services, 
            IConfiguration configuration)
        {
            var firebaseSettings = configuration.GetSection("FirebaseSettings").Get<FirebaseSettings>();
            services.AddSingleton(typeof(FirebaseSettings), firebaseSettings);
            services.AddScoped<IFirebaseSettingsResolver, FirebaseSettingsResolver>();
            services.AddScoped<IMessagingService, FCMMessagingService>();

            return services;
        }
    }
}
