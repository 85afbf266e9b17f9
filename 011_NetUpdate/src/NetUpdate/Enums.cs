namespace NetUpdate
{
    public enum LogType
    {
        Error,
        Info,
        Trace,
        Debug
    }

    /// <summary>
    /// Where the patch folders come from: the installation folder, a folder the user picks, or the
    /// packages downloaded from the vendor into the installation folder.
    /// </summary>
    public enum PatchLocationType
    {
        LocalFolder,
        CustomFolder,
        Download
    }

    /// <summary>
    /// The web client's remote-desktop layer; ver30 from web client 9.0.37 on.
    /// </summary>
    public enum ThinfityVersion
    {
        ver30 = 30
    }
}
