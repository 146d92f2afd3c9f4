/*
 * Serializable I2 Localization term key whose Text looks up the translation again on each read.
 */
using UnityEngine;
using I2.Loc;

[System.Serializable]
public class LocalizedString
{
    public string Text { get { return LocalizationManager.GetTermTranslation(_KEY); } }

    [SerializeField]
    private string _KEY;

    public override string ToString()
    {
        return Text;
    }
}
