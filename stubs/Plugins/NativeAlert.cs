// Stand-in for the native alert plug-in (NativeAlert): the device dialog is printed instead.
using UnityEngine;

namespace NativeAlert
{
    public static class AndroidNativeAlert
    {
        public static void ShowAlert(string title, string message, string positiveButton, string negativeButton = null)
        {
            Debug.Log("[Alert] " + title + ": " + message + " [" + positiveButton + "]" + (negativeButton != null ? " [" + negativeButton + "]" : ""));
        }
    }
}
