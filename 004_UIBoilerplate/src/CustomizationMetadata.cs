/*
 * Serializable record pairing a customization key with required and hidden flags for one field.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace UIBoilerplate
{
    [Serializable]
    public class CustomizationMetadata
    {
        public string Key { get; set; }
        public bool Required { get; set; }
        public bool Hidden { get; set; }
    }
}
