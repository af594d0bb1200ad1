/// <summary>
/// Values are implicit, counting from 0, so NONE is 0 and OTHER is 3.
/// </summary>
public enum SocialType
{
    NONE,
    FB,
    TWITTER,
    OTHER
}
