/*
 * Holds shared constants: a version string and the subscriptions folder under the persistent data
 * path.
 */
using UnityEngine;

namespace Dalmevan.Sauce.Internal
{
    public static class DalmevanConfig
    {
        public const string VERSION = "4.2.0";

        public static readonly string SUBSCRIPTION_FILE_PATH = Application.persistentDataPath + "/subscriptions/";
    }
}
