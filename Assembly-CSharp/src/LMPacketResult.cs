/// <summary>
/// Holds server result codes. isSuccess treats zero and any positive value as success.
/// ForbiddenServerStatus returns true for every status except the account code and the two level
/// codes.
/// </summary>
public class LMPacketResult
{
    public const int SUCCESS = 0;
    public const int NOT_CORRECT_ACCOUNT = -7;
    public const int NOT_SUPPORTED_VERSION = -8;
    public const int NOT_ENOUGH_LEVEL = -43;
    public const int TOO_ENOUGH_LEVEL = -52;
    public const int UNREGISTERED_DEVICE_LADDERID = -291;
    public const int NOT_SUPPORTED_PATCH =-338;

    public static bool isSuccess(int x)
    {
        return 0 <= x;
    }

    public static bool ForbiddenServerStatus(int status)
    {
        return !(status == NOT_CORRECT_ACCOUNT || status == NOT_ENOUGH_LEVEL || status == TOO_ENOUGH_LEVEL);
    }
}
