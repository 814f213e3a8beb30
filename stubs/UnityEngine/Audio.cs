// Stands in for UnityEngine.Audio: AudioMixer, whose exposed parameters keep the values set on them.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    /// <summary>
    /// A mixer asset. Nothing is heard; SetFloat stores the value under its name and GetFloat reads it back.
    /// Make one with ScriptableObject.CreateInstance&lt;AudioMixer&gt;() or new AudioMixer().
    /// </summary>
    public class AudioMixer : ScriptableObject
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>Sets the named parameter (e.g. a volume in dB) and keeps it. Returns true.</summary>
        public bool SetFloat(string name, float value)
        {
            if (name == null) return false;
            parameters[name] = value;
            return true;
        }

        /// <summary>Reads the named parameter; false (and 0) if it was never set.</summary>
        public bool GetFloat(string name, out float value)
        {
            if (name != null && parameters.TryGetValue(name, out value)) return true;
            value = 0f;
            return false;
        }
    }
}
