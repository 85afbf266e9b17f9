namespace UIBoilerplate
{
    /// <summary>
    /// Keyed store of CustomizationMetadata. Nothing here defines what Get returns for a missing
    /// key, so check Exists first.
    /// </summary>
    public interface ICustomizationMetadataStore
    {
        bool Exists(string key);
        CustomizationMetadata Get(string key);
        void Set(string key, CustomizationMetadata metadata);
    }
}
