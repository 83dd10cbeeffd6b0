/// <summary>
/// Lets audio code ask the platform whether the device is in silent mode.
/// </summary>
interface PlatformSpecificAudio {
    bool IsSilentMode();
} //interface PlatformSpecificAudio
