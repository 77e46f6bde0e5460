/// <summary>
/// The player's settings, which the settings panel shows and changes.
/// </summary>
public static class SettingsController
{
    public enum ControlMethod
    { Tap, Tilt }

    public static float BGMVolume { get; private set; } = 1f;
    public static float SFXVolume { get; private set; } = 1f;
    public static bool EnableBatterySaver { get; private set; }
    public static bool EnableBlur { get; private set; } = true;
    public static ControlMethod CurrentControlMethod { get; private set; }

    public static void UpdateBGMVolume(float volume)
    {
        BGMVolume = volume;
    }

    public static void UpdateSFXVolume(float volume)
    {
        SFXVolume = volume;
    }

    /// <summary>
    /// tap is the tap toggle's value: on is Tap, off is Tilt.
    /// </summary>
    public static void UpdateControlMethod(bool tap)
    {
        CurrentControlMethod = tap ? ControlMethod.Tap : ControlMethod.Tilt;
    }

    public static void UpdateBatterySaverMode(bool enable)
    {
        EnableBatterySaver = enable;
    }

    public static void UpdateEnableBlur(bool enable)
    {
        EnableBlur = enable;
    }
}
