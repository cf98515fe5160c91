// Stand-in for Android.OS.Bundle: the extras of an intent, keyed by name.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Valores = new Dictionary<string, object>();

        public string GetString(string key) => Valores.TryGetValue(key, out var v) ? v?.ToString() : null;
    }
}
