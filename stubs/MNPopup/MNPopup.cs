// Stand-in for Mobile Native Popups' MNPopup (Stan's Assets): not the real plugin. No native dialog opens; creating
// one prints its title and message.
using System;

public class MNPopup
{
    public MNPopup(string title, string message)
    {
        Console.WriteLine("[MNPopup] " + title + ": " + message);
    }
}
