/*
 * Registers the user-device service and the components from
 * RegisterFirebaseCloudMessasingComponents. It prints the Firebase project ID resolved for the
 * configured application. It then sends the configured title and content, awaiting each send in
 * turn: to the first device token, to all tokens, and to the configured user's devices.
 */
using System;
using GALREVAN.NotificationMessaging.Business;
using GALREVAN.NotificationMessaging.FCMIntegration.Business;
using GALREVAN.UserDeviceMngService.Business;
using GALREVAN.UserDeviceMngService.Business.Configs;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

var builder = Host.CreateApplicationBuilder(args);
builder.Services.AddScoped<IUserDeviceService, UserDeviceService>();
builder.Services.RegisterFirebaseCloudMessasingComponents(builder.Configuration);
// Scoped services are resolved from this one scope, which the using declaration disposes when the
// program ends.
using var scope = builder.Build().Services.CreateScope();

var config = builder.Configuration;
var applicationId = config.GetValue<Guid>("ApplicationId");
var tokens = config.GetSection("DeviceTokens").Get<string[]>();
var settings = await scope.ServiceProvider.GetRequiredService<IFirebaseSettingsResolver>().GetFirebaseSettings(applicationId.ToString());
Console.WriteLine($"ProjectId: {settings.ProjectId}");

var messaging = scope.ServiceProvider.GetRequiredService<IMessagingService>();
await messaging.SendMessageToDevice(applicationId, tokens[0], config["Title"], config["Content"]);
await messaging.SendMessageToDevice(applicationId, tokens, config["Title"], config["Content"]);
await messaging.SendMessageToUser(applicationId, config.GetValue<Guid>("UserId"), config["Title"], config["Content"]);
