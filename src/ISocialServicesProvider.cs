/// <summary>
/// A social service's sign-in state, its sign-in controls and its icon sprite name.
/// </summary>
public interface ISocialServicesProvider
{
    bool IsSignedIn { get; }
    bool DoesAllowSignIn { get; }
    bool DoesAllowSignOut { get; }
    void SignIn();
    void ShowManualSignInRequest();
    string GetIconSpriteName();
}
