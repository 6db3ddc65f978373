/// <summary> Something that must reset itself when the current profile changes </summary>
public interface IProfileDependent
{
    void ProfileReset();
}
