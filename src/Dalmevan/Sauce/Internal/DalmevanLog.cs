/*
 * Writes a message to Debug.Log with its tag in brackets, as [tag] message.
 */
using UnityEngine;

namespace Dalmevan.Sauce.Internal
{
    public static class DalmevanLog
    {
        public static void Log(string tag, string message)
        {
            Debug.Log("[" + tag + "] " + message);
        }
    }
}
