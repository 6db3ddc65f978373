/// <summary> Hears when the SkippableLockout turns on and off </summary>
public interface ILockoutWatcher
{
    void OnLockoutEnable();
    void OnLockoutDisable();
}
