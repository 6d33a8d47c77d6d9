/*
 * Shows time left as "0:" plus whole seconds, negatives as zero; 7.9 gives 0:7.
 */
using UnityEngine;

public class DisconnectMessageController : MonoBehaviour
{
    public UILabel timer;

    public void UpdateTimer(float timeRemaining)
    {
        if (timeRemaining < 0)
            timeRemaining = 0;

        UITools.ChangeText(timer, "0:" + (int)timeRemaining);
    }
}
