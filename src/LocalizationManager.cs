using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LocalizedString
{
    public string id;
    public string text;
}

public class LocalizationManager : BaseGameManager<LocalizationManager>
{
    public List<LocalizedString> strings;

    /// <summary>
    /// An id with no text gives itself back.
    /// </summary>
    public string GetString(string id)
    {
        LocalizedString found = strings.Find(s => s.id == id);
        return found == null ? id : found.text;
    }
}
