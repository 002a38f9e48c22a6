using System;

public static class NORVEVOUtils
{
    /// <summary>
    /// Whether the device has something to open the address with: its browser takes web addresses,
    /// no other app is known here.
    /// </summary>
    public static bool CanOpenURL(string inURL)
    {
        Uri uri;
        return Uri.TryCreate(inURL, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }
}
