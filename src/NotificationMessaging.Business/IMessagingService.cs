/*
 * Declares three ways to send a titled notification within one application: to one device token,
 * to several tokens, or to every device of one user.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.NotificationMessaging.Business
{
    public interface IMessagingService
    {
        Task SendMessageToDevice(Guid applicationId, string deviceToken, string title, string content);

        Task SendMessageToDevice(Guid applicationId, IEnumerable<string> deviceTokens, string title, string content);

        Task SendMessageToUser(Guid applicationId, Guid userId, string title, string content);
    }
}
