using UnityEngine;

/// Allows selecting an iOS device when testing. Choosing to build for a different platform makes
/// the setting irrelevant, since it only affects game behavior, not menus or build.
public class IOSDeviceSettings : BuildSettings<IOSDeviceSettings>
{
    /// Interface

    public static RuntimeIOSTargetDevice TargetDevice
    {
        // Static access to the serialized choice held by the shared BuildSettings instance.
        get
        {
            return Instance.m_targetDevice;
        }
    }

    /// Private

    [SerializeField]
    protected RuntimeIOSTargetDevice m_targetDevice;
};
