/*
 * Exercises messaging end to end against the stub, whose devices are files. Each test gets a fresh
 * temp directory holding three empty device files. Service builds a new host with the example's
 * registrations plus optional in-memory settings, so the assertions read appended lines or console
 * output.
 */
using GALREVAN.NotificationMessaging.Business;
using GALREVAN.NotificationMessaging.FCMIntegration.Business;
using GALREVAN.UserDeviceMngService.Business;
using GALREVAN.UserDeviceMngService.Business.Configs;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

public class MessagingTests
{
    private static readonly Guid App = Guid.Parse("3f2b7c1e-0a4d-4e8b-9c6f-1d2e3f4a5b6c");
    private readonly string _devices = Directory.CreateTempSubdirectory().FullName;

    public MessagingTests()
    {
        Environment.SetEnvironmentVariable("FCM_DEVICES_DIR", _devices);
        // Only these tokens are registered; ghost, used below, has no file and so fails.
        foreach (var token in new[] { "phone", "tablet", "other" })
            File.WriteAllText(Path.Combine(_devices, token), "");
    }

    private static T Service<T>(Dictionary<string, string> settings = null)
    {
        var builder = Host.CreateApplicationBuilder();
        // Because they are added last, these keys override the host's default configuration
        // sources.
        builder.Configuration.AddInMemoryCollection(settings);
        builder.Services.AddScoped<IUserDeviceService, UserDeviceService>();
        builder.Services.RegisterFirebaseCloudMessasingComponents(builder.Configuration);
        return builder.Build().Services.CreateScope().ServiceProvider.GetRequiredService<T>();
    }

    private string[] Received(string token) => File.ReadAllLines(Path.Combine(_devices, token));

    /// <summary>
    /// A null NotificationImageUrl is expected to yield the first URL, and a set one to pass
    /// through unchanged.
    /// </summary>
    [Theory]
    [InlineData(null, "https://images.example/uploads/notification-logo@2x.png")]
    [InlineData("https://cdn.example/logo.png", "https://cdn.example/logo.png")]
    public async Task SendMessageToDevice_DeliversNotificationAndData(string imageUrl, string expectedImageUrl)
    {
        await Service<IMessagingService>(new() { ["FirebaseSettings:NotificationImageUrl"] = imageUrl })
            .SendMessageToDevice(App, "phone", "Hi", "Body");

        // The stub appends one JSON line per delivery, so exactly one line means one send; the
        // Data pairs do not come from the call.
        Assert.Equal([$$$"""{"Notification":{"Title":"Hi","Body":"Body","ImageUrl":"{{{expectedImageUrl}}}"},"Data":{"click_action":"FLUTTER_NOTIFICATION_CLICK","sound":"default","score":"850","time":"2:45"}}"""],
            Received("phone"));
    }

    [Fact]
    public async Task SendMessageToDevices_ReportsUnregisteredTokens()
    {
        var output = new StringWriter();
        Console.SetOut(output);

        await Service<IMessagingService>().SendMessageToDevice(App, ["phone", "ghost", "tablet"], "Hi", "Body");

        // Two of the three tokens have files, so the sender's console summary should count two and
        // name ghost.
        Assert.Contains("2 messages were sent successfully\nList of tokens that caused failures: ghost", output.ToString());
    }

    [Fact]
    public async Task SendMessageToDevice_WithoutFirebaseJsonKey_Throws()
    {
        // An empty key must throw ArgumentNullException before anything reaches the phone file.
        var messaging = Service<IMessagingService>(new() { ["FirebaseSettings:FirebaseJsonKey"] = "" });

        await Assert.ThrowsAsync<ArgumentNullException>(() => messaging.SendMessageToDevice(App, "phone", "Hi", "Body"));
        Assert.Empty(Received("phone"));
    }

    [Fact]
    public async Task SendMessageToUser_DeliversToEachDeviceOfThatUser()
    {
        // This owner is expected to own phone and tablet in the configured UserDevices; the random
        // owner owns none, so other stays empty.
        await Service<IMessagingService>().SendMessageToUser(App, Guid.Parse("7a8b9c0d-1e2f-4a3b-8c4d-5e6f7a8b9c0d"), "Hi", "Body");
        await Service<IMessagingService>().SendMessageToUser(App, Guid.NewGuid(), "Hi", "Body");

        Assert.Single(Received("phone"));
        Assert.Single(Received("tablet"));
        Assert.Empty(Received("other"));
    }

    [Fact]
    public async Task GetFirebaseSettings_GivesThatApplicationsSettings()
    {
        var resolver = Service<IFirebaseSettingsResolver>();

        // Settings are keyed by the application ID string; an unknown ID gives null, not an
        // exception.
        Assert.Equal("galrevan-app", (await resolver.GetFirebaseSettings(App.ToString())).ProjectId);
        Assert.Null(await resolver.GetFirebaseSettings(Guid.NewGuid().ToString()));
    }
}
