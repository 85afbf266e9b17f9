// Stand-in for SharpSetup.Base: the MSI connection's feature states and the wizard's global variables,
// kept in memory so that what a step sets can be read back; no MSI is run.
using System;
using System.Collections.Generic;

namespace SharpSetup.Base
{
    public class ChangeStepEventArgs : EventArgs
    {
    }

    public enum FeatureState
    {
        Unknown,
        Local,
        Disabled
    }

    public class Feature
    {
        public FeatureState State { get; set; }
    }

    public class FeatureCollection
    {
        private readonly Dictionary<string, Feature> _features = new Dictionary<string, Feature>();

        public Feature this[string name]
        {
            get
            {
                lock (_features)
                {
                    Feature feature;
                    if (!_features.TryGetValue(name, out feature))
                        _features[name] = feature = new Feature();
                    return feature;
                }
            }
        }
    }

    public class MsiConnection
    {
        private static readonly MsiConnection _instance = new MsiConnection();

        private MsiConnection()
        {
            Features = new FeatureCollection();
        }

        public static MsiConnection Instance
        {
            get { return _instance; }
        }

        public FeatureCollection Features { get; private set; }
    }

    public static class Globals
    {
        private static readonly Dictionary<string, object> Variables = new Dictionary<string, object>();

        public static void SetVariable<T>(string name, T value)
        {
            lock (Variables)
                Variables[name] = value;
        }

        public static T GetVariable<T>(string name)
        {
            lock (Variables)
            {
                object value;
                return Variables.TryGetValue(name, out value) ? (T)value : default(T);
            }
        }
    }
}
