using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Opens the game's page in the app store.
    /// </summary>
    public static class RateHelper
    {
        public static void Rate()
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
        }
    }
}
