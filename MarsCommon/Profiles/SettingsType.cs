namespace Mars.Common.Profiles
{
    /// <summary>
    /// Where a module setting is stored.
    /// </summary>
    public enum SettingsType
    {
        AppSettings,
        UserLocalSettings,
        UserRoamingSettings,
        UserSettingsGroupDependent
    }
}
