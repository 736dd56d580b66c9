/*
 * Sends push notifications through Firebase Cloud Messaging to a single device token, to a set of
 * tokens in one multicast call, or to every device a user owns. The user path asks
 * IUserDeviceService for the user's devices, collects their messaging tokens and hands them to the
 * multicast overload. Each send gets its messenger from the process-wide default FirebaseApp,
 * which is built from the settings' JSON key on first use. Outcomes are written to the console,
 * not returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FirebaseAdmin;
using FirebaseAdmin.Messaging;
using Google.Apis.Auth.OAuth2;
using GALREVAN.NotificationMessaging.Business;
using GALREVAN.UserDeviceMngService.Business;
using GALREVAN.UserDeviceMngService.Business.Configs; // for FirebaseSettings
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.NotificationMessaging.FCMIntegration.Business
{
    public class FCMMessagingService : IMessagingService
    {
        /// <summary>
        /// The single instance registered at startup; only FirebaseJsonKey and NotificationImageUrl
        /// are read here.
        /// </summary>
        private readonly FirebaseSettings _firebaseSettings;
        private readonly IUserDeviceService _userDeviceService;

        public FCMMessagingService(FirebaseSettings firebaseSettings, IUserDeviceService userDeviceService)
        {
            _firebaseSettings = firebaseSettings;
            _userDeviceService = userDeviceService;
        }

        public async Task SendMessageToDevice(Guid applicationId, string deviceToken, string title, string content)
        {
            // The payload is the notification text plus a fixed data dictionary; the image falls
            // back to a built-in URL when NotificationImageUrl is null or empty.
            var message = new Message
            {
                Notification = new Notification
                {
                    Title = title,
                    Body = content,
                    ImageUrl =
                        string.IsNullOrEmpty(_firebaseSettings.NotificationImageUrl)
                            ? "https://images.example/uploads/notification-logo@2x.png"
                            : _firebaseSettings.NotificationImageUrl
                },
                Data = new Dictionary<string, string>
                {
                    { "click_action", "FLUTTER_NOTIFICATION_CLICK" },
                    { "sound", "default" },
                    {
                        "score",
                        "850"
                    },
                    {
                        "time",
                        "2:45"
                    }
                },
                Token = deviceToken
            };
            string response = await CreateMessaging().SendAsync(message);
            // Response is a message ID string.
            Console.WriteLine("Successfully sent message: " + response);
        }

        public async Task SendMessageToDevice(Guid applicationId, IEnumerable<string> deviceTokens, string title,
            string content)
        {
            // The tokens are materialized once so the failure loop below can index them by
            // position.
            var registrationTokens = deviceTokens.ToList();
            var message = new MulticastMessage
            {
                Tokens = registrationTokens,
                Notification = new Notification
                {
                    Title = title,
                    Body = content,
                    ImageUrl =
                        string.IsNullOrEmpty(_firebaseSettings.NotificationImageUrl)
                            ? "https://images.example/uploads/notification-logo@2x.png"
                            : _firebaseSettings.NotificationImageUrl
                },
                Data = new Dictionary<string, string>
                {
                    { "click_action", "FLUTTER_NOTIFICATION_CLICK" },
                    { "sound", "default" },
                    {
                        "score",
                        "850"
                    },
                    {
                        "time",
                        "2:45"
                    }
                }
            };

            // Responses come back in the same order as Tokens, so Responses[i] belongs to
            // registrationTokens[i].
            BatchResponse response = await CreateMessaging().SendMulticastAsync(message);
            Console.WriteLine($"{response.SuccessCount} messages were sent successfully");
            if(response.FailureCount > 0)
            {
                var failedTokens = new List<string>();
                // For example, tokens [a, b, c] with responses [ok, failed, ok] give failedTokens
                // [b].
                for (var i = 0; i < response.Responses.Count; i++)
                {
                    if (!response.Responses[i].IsSuccess)
                    {
                        failedTokens.Add(registrationTokens[i]);
                    }
                }

                Console.WriteLine($"List of tokens that caused failures: {string.Join(", ", failedTokens)}");
            }
        }

        public async Task SendMessageToUser(Guid applicationId, Guid userId, string title, string content)
        {
            var userDevices = await _userDeviceService.ListByOwnerAsync(applicationId, userId);
            // Select is deferred, so Any enumerates the devices here and ToList in the multicast
            // overload enumerates them again.
            var deviceTokens = userDevices.Select(x => x.MessagingToken);
            // A user with no devices causes no send at all, rather than a multicast with an empty
            // token list.
            if (!deviceTokens.Any())
                return;

            await SendMessageToDevice(applicationId, deviceTokens, title, content);
        }

        private FirebaseMessaging CreateMessaging()
        {
            return FirebaseMessaging.GetMessaging(CreateFirebaseApp());
        }

        /// <summary>
        /// Returns null when no JSON key is configured.
        /// </summary>
        private FirebaseApp CreateFirebaseApp()
        {
            if (string.IsNullOrWhiteSpace(_firebaseSettings.FirebaseJsonKey))
                return null;

            // The default app is shared by the whole process, so it is created once from the key
            // seen on the first send; later sends reuse it and never read FirebaseJsonKey again.
            var app = FirebaseApp.DefaultInstance;
            if (app == null)
                app = FirebaseApp.Create(new AppOptions { Credential = GoogleCredential.FromJson(_firebaseSettings.FirebaseJsonKey) });
            return app;

        }
    }
}
