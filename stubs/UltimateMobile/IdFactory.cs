// Stand-in for SA.Common.Util.IdFactory (Stan's Assets common code of Ultimate Mobile): not the real library.
// NextId counts up from 1; Host.Reset starts it again.
using UnityEngine;

namespace SA.Common.Util
{
    public static class IdFactory
    {
        private static int last;

        static IdFactory()
        {
            Host.OnReset += () => last = 0;
        }

        public static int NextId => ++last;
    }
}
