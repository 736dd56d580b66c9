// Stand-in for the Firebase Admin SDK's messaging and FCM: a device is a file named by its token in FCM_DEVICES_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace FirebaseAdmin.Messaging;

public class Notification
{
    public string Title { get; set; }
    public string Body { get; set; }
    public string ImageUrl { get; set; }
}

public class Message
{
    public string Token { get; set; }
    public Notification Notification { get; set; }
    public IReadOnlyDictionary<string, string> Data { get; set; }
}

public class MulticastMessage
{
    public IReadOnlyList<string> Tokens { get; set; }
    public Notification Notification { get; set; }
    public IReadOnlyDictionary<string, string> Data { get; set; }
}

public class SendResponse
{
    /// <summary>
    /// Holds only IsSuccess; the SDK's SendResponse also gives a message ID and an exception.
    /// </summary>
    public bool IsSuccess { get; init; }
}

public class BatchResponse
{
    public IReadOnlyList<SendResponse> Responses { get; init; }
    public int SuccessCount => Responses.Count(x => x.IsSuccess);
    public int FailureCount => Responses.Count - SuccessCount;
}

public class FirebaseMessaging
{
    public static FirebaseMessaging GetMessaging(FirebaseApp app)
    {
        ArgumentNullException.ThrowIfNull(app);
        return new FirebaseMessaging();
    }

    public Task<string> SendAsync(Message message)
    {
        // An unknown token throws InvalidOperationException here, where the SDK throws
        // FirebaseMessagingException.
        if (!Deliver(message.Token, message.Notification, message.Data))
            throw new InvalidOperationException($"Unregistered device token: {message.Token}");
        return Task.FromResult(Guid.NewGuid().ToString());
    }

    public Task<BatchResponse> SendMulticastAsync(MulticastMessage message)
    {
        // Only an empty list is rejected; the SDK also rejects more than 500 tokens.
        ArgumentOutOfRangeException.ThrowIfZero(message.Tokens.Count);
        var responses = message.Tokens.Select(x => new SendResponse { IsSuccess = Deliver(x, message.Notification, message.Data) });
        return Task.FromResult(new BatchResponse { Responses = responses.ToList() });
    }

    private static bool Deliver(string token, Notification notification, IReadOnlyDictionary<string, string> data)
    {
        var device = Path.Combine(Environment.GetEnvironmentVariable("FCM_DEVICES_DIR") ?? "devices", token);
        if (!File.Exists(device))
            return false;
        File.AppendAllText(device, JsonSerializer.Serialize(new { Notification = notification, Data = data }) + "\n");
        return true;
    }
}
