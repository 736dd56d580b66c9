// Stand-in for the Firebase Admin SDK's app.
using Google.Apis.Auth.OAuth2;

namespace FirebaseAdmin;

public class AppOptions
{
    public GoogleCredential Credential { get; set; }
}

public class FirebaseApp
{
    public static FirebaseApp DefaultInstance { get; private set; }

    public AppOptions Options { get; private set; }

    public static FirebaseApp Create(AppOptions options)
    {
        // Overwrites any default app, where the SDK throws if one already exists.
        return DefaultInstance = new FirebaseApp { Options = options };
    }
}
