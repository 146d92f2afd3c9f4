// Stand-in for Tutorial Master's tutorial entry point (HardCodeLab.TutorialMaster): not the real plugin. No
// tutorial runs; Start prints the tutorial id.
using System;

namespace HardCodeLab.TutorialMaster
{
#pragma warning disable CS8981 // the plug-in's own lower-case name
    public static class tutorial
    {
        public static void Start(int id, bool flag)
        {
            Console.WriteLine("[TutorialMaster] Start tutorial " + id + " (" + flag + ")");
        }
    }
}
