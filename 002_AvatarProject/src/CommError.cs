/// <summary>Result codes of the long-connection packing and buffer code.</summary>
public class CommError
{
    public enum Type
    {
        COMM_NO_ERROR = 0,
        COMM_ERR_SHORT_BUF_FOR_WRITE = -1,
        COMM_ERR_SHORT_BUF_FOR_READ = -2,
        COMM_ERR_INVALID_DATE = -3,
        COMM_ERR_INVALID_TIME = -4,
        COMM_ERR_INVALID_PACKET = -5,
    }
}
