/*
 * Typed values for the Opus codec's application modes, bandwidths, channel settings, frame delays,
 * sampling rates and signal hints.
 */
namespace Opus
{
    public enum Application
    {
        Voip = 2048,
        Audio = 2049,
        RestrictedLowLatency = 2051,
    }

    public enum Bandwidth
    {
        Narrowband = 1101,
        Mediumband = 1102,
        Wideband = 1103,
        SuperWideband = 1104,
        Fullband = 1105,
    }

    public enum Channels
    {
        Mono = 1,
        Stereo = 2,
    }

    public enum Delay
    {
        /// <summary>
        /// Each value is twice the frame length in milliseconds, so the half-millisecond frame
        /// stays an integer: 2.5 ms maps to 5 and 60 ms to 120.
        /// </summary>
        Delay2dot5ms = 5,
        Delay5ms = 10,
        Delay10ms = 20,
        Delay20ms = 40,
        Delay40ms = 80,
        Delay60ms = 120,
    }

    public enum ForceChannels
    {
        /// <summary>
        /// -1000 is Opus's OPUS_AUTO value, also used by SignalHint.Auto, which leaves the choice
        /// to the codec.
        /// </summary>
        NoForce = -1000,
        Mono = 1,
        Stereo = 2,
    }

    public enum OpusApplicationType
    {
        /// <summary>
        /// Uses the same numbers as Application, so a value can be cast between the two enums.
        /// </summary>
        Voip = 2048,
        Audio = 2049,
        RestrictedLowDelay = 2051,
    }

    public enum SamplingRate
    {
        Sampling08000 = 8000,
        Sampling12000 = 12000,
        Sampling16000 = 16000,
        Sampling24000 = 24000,
        Sampling48000 = 48000,
    }

    public enum SignalHint
    {
        Auto = -1000,
        Voice = 3001,
        Music = 3002,
    }
}
