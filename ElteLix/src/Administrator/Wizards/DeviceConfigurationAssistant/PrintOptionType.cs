namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    /// <summary>What the configured device does: print, copy, or both (with scan).</summary>
    public enum PrintOptionType
    {
        None,
        Print,
        Copy,
        PrintCopyScan
    }
}
