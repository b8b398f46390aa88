/*
 * Enums and a volume struct for the Agora real-time audio SDK, covering recording quality, audio
 * route, channel profile, client role, log filtering and offline reasons.
 */
namespace agora_gaming_rtc
{
    public enum AUDIO_RECORDING_QUALITY_TYPE
    {
        AUDIO_RECORDING_QUALITY_LOW = 0,
        AUDIO_RECORDING_QUALITY_MEDIUM = 1,
        AUDIO_RECORDING_QUALITY_HIGH = 2,
    }

    public enum AUDIO_ROUTE
    {
        DEFAULT = -1,
        HEADSET = 0,
        EARPIECE = 1,
        SPEAKERPHONE = 3,
        BLUETOOTH = 5,
    }

    public struct AudioVolumeInfo
    {
        public uint uid;
        public uint volume;
    }

    public enum CHANNEL_PROFILE
    {
        GAME_FREE_MODE = 0,
        GAME_COMMAND_MODE = 1,
    }

    public enum CLIENT_ROLE
    {
        BROADCASTER = 1,
        AUDIENCE = 2,
    }

    public enum LOG_FILTER
    {
        /// <summary>
        /// These filters are bit masks in which each level contains the bits of the more severe
        /// ones: WARNING 14 contains ERROR 12, which contains CRITICAL 8.
        /// </summary>
        OFF = 0,
        DEBUG = 2063,
        INFO = 15,
        WARNING = 14,
        ERROR = 12,
        CRITICAL = 8,
    }

    public enum USER_OFFLINE_REASON
    {
        QUIT = 0,
        DROPPED = 1,
        BECOME_AUDIENCE = 2,
    }
}
