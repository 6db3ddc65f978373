/// <summary> Enabled looks texts up in the language's dictionary; Development shows keys that are missing; Disabled shows keys </summary>
public enum LocalizationMode
{
    Enabled,
    Development,
    Disabled
}
