/*
 * DSP effect kinds: filters, echo, chorus, panners, external and reverb.
 */
namespace Fabric {
    public enum DSPType {
        LowPass = 0,
        HighPass,
        Echo,
        Distorion,
        Chorus,
        Panner,
        SamplePlayerPanner,
        External,
        Reverb
    }
}
