// Stand-in for the Unity Android player's Java class com.unity3d.player.UnityPlayer (native side sending messages to the game).
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject target = GameObject.Find(objectName);
            if (target != null)
            {
                target.SendMessage(methodName, message);
            }
        }
    }
}
