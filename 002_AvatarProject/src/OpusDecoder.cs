using Opus;
using System;

/// <summary>
/// Wraps one native Opus decoder. The shared output buffer stays pinned for the decoder's lifetime
/// so native code can write into it. Call Dispose to release both the decoder and the pin.
/// </summary>
public class OpusDecoder : IDisposable
{
    /// <summary>
    /// The largest Opus frame is 120 ms, which is 5760 samples per channel at 48 kHz.
    /// </summary>
    private const int MaxFrameSize = 5760;
    private bool mPreviousPacketInvalid;

    //<summary>
    //The bandwidth of the previously decoded packet.
    //</summary>
    private Nullable<Bandwidth> mPreviousPacketBandwidth;

    public Nullable<Bandwidth> PreviousPacketBandwidth
    {
        get { return mPreviousPacketBandwidth; }
    }

    // Holds the handle
    private IntPtr mHandle = IntPtr.Zero;
    //Holds the channel count
    private int mChannelCount = 2;

    private float[] softClipMem;
    private float[] tempData;
    private Opus.DisposableHandle tempHandler;

    /// <summary>
    /// Initializes a new instance of the <see cref="OpusDecoder"/> class.
    /// </summary>
    /// <param name="outputSamplingRateHz">The output sampling rate hz.</param>
    /// <param name="numChannels">The num channels.</param>
    /// <exception cref="System.ArgumentOutOfRangeException"></exception>
    /// <exception cref="OpusException"></exception>
    public OpusDecoder(SamplingRate outputSamplingRateHz, Channels numChannels)
    {
        switch (outputSamplingRateHz)
        {
            case SamplingRate.Sampling08000:
            case SamplingRate.Sampling12000:
            case SamplingRate.Sampling16000:
            case SamplingRate.Sampling24000:
            case SamplingRate.Sampling48000:
                if (numChannels != Channels.Mono && numChannels != Channels.Stereo)
                {
                    throw new ArgumentOutOfRangeException("numChannels", "Must be Mono or Stereo");
                }

                int error;
                mHandle = OpusNativeMethods.opus_decoder_create((int)outputSamplingRateHz, (int)numChannels, out error);
                if (error != 0) throw new OpusException(OpusStatusCode.AllocFail, "Memory was not allocated for the encoder");
                mChannelCount = (int)numChannels;

                softClipMem = new float[mChannelCount];
                // Sized for one maximum frame of interleaved samples across all channels.
                tempData = new float[MaxFrameSize * mChannelCount];
                tempHandler = tempData.Pin();
                break;
            default:
                throw new ArgumentOutOfRangeException("outputSamplingRateHz", "Must use one of the pre-defined sampling rates");
        }

    }

    /// <summary>
    /// Decode a opus packet to floating point samples
    /// </summary>
    /// <param name="packetData"></param>
    /// <returns></returns>
    public float[] DecodePacketFloat(byte[] packetData)
    {
        var totalDecodedSampleCount = 0;

        //Pin
        using (var data = packetData.Pin())
        {
            int bandwidth = OpusNativeMethods.opus_packet_get_bandwidth(data.Ptr);
            // For an invalid packet, decoding with no data makes the codec produce concealment
            // audio. The flag then asks the next valid packet to be decoded using its in-band
            // error-correction data.
            if (bandwidth == (int)OpusStatusCode.InvalidPacket)
            {
                //Don't have any *real* data (this will conceal what we do have)
                totalDecodedSampleCount = OpusNativeMethods.opus_decode_float(mHandle, IntPtr.Zero, 0, tempHandler.Ptr, tempData.Length, false);
                mPreviousPacketInvalid = true;
            }
            else
            {
                mPreviousPacketBandwidth = (Bandwidth)bandwidth;

                totalDecodedSampleCount = OpusNativeMethods.opus_decode_float(mHandle, data.Ptr, packetData.Length, tempHandler.Ptr, tempData.Length, mPreviousPacketInvalid);
                mPreviousPacketInvalid = false;
            }
            if (totalDecodedSampleCount <= 0)
            {
                return new float[0];
            }
        }

        // The native result counts samples per channel. For example, 960 stereo samples give 1920
        // floats. A new array is returned on each call because tempData is reused.
        var dat = new float[totalDecodedSampleCount * mChannelCount];
        Array.Copy(tempData, 0, dat, 0, dat.Length);

        return dat;
    }

    /// <summary>
    /// Resets the codec state to be equivalent to a freshly initialized state
    /// </summary>
    public void Reset()
    {
        // Resets the native codec state only. The previous-packet fields keep their values.
        OpusNativeMethods.dissonance_opus_decoder_ctl_in(
            mHandle,
            Ctl.ResetState,
            (int)0
        );
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="OpusDecoder"/> class.
    /// </summary>
    ~OpusDecoder()
    {
        Dispose();
    }

    private bool _disposed;

    public void Dispose()
    {
        // Safe to call repeatedly. The finalizer calls it too, and SuppressFinalize stops a second
        // run after an explicit Dispose.
        if (_disposed)
            return;

        GC.SuppressFinalize(this);

        //Free the decoder memory
        if (mHandle != IntPtr.Zero)
        {
            OpusNativeMethods.opus_decoder_destroy(mHandle);
            mHandle = IntPtr.Zero;
        }
        tempHandler.Dispose();

        _disposed = true;
    }
}
