/// <summary> Data that is saved with each user profile, in a file of its own </summary>
public interface IProfileData
{
    /// <summary> Name of the file in the profile's folder </summary>
    string FileName { get; }

    string[] SaveToStrings();

    void LoadFromStrings(string[] data);
}
