/// <summary>
/// The action an item calls for: payment, video ad, or Facebook step.
/// </summary>
public enum SpecialRequirement
{
    None,
    RealMoney,
    VideoAd,
    SignInFacebook,
    LikeOnFacebook,
    InviteOnFacebook
}
