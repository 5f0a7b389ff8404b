namespace ObveTix
{
    /// <summary>
    /// One camera as the settings dialog lists it: the name shown and the moniker that
    /// identifies it.
    /// </summary>
    public struct CameraSettingData
    {
        public string CameraName;
        public string Moniker;
    }
}
