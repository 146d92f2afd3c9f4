/*
 * One subtitle line and the seconds it stays before the next one.
 */
using System;

[Serializable]
public class Subtitle
{
    public LocalizedString localizedString;
    public float time;
}
