/*
 * How a parameter continues at its end: once, looping, or ping-pong.
 */
namespace Fabric.Timeline {
    public enum ParameterLoopBehaviour {
        OneShot = 0,
        Loop,
        PingPong
    }
}
