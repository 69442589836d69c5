/*
 * Pairs an enum of override parameter kinds with a struct holding one named float value.
 */
using UnityEngine;
namespace Fabric {
    public enum OverrideParameterType {
        Float = 0,
        String,
        SwitchPresetData,
        DSPParameterData
    }
    public struct ParameterData {
        public string _parameter;
        public float _value;
    }
}
