/*
 * Reads device and hardware details from SystemInfo once, when the object starts, and shows them
 * as one line of short labels (dt, gdv, gms and so on) in the UI Text on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PerformsTest : MonoBehaviour 
{
    Text text;
    void Start()
    {
        text = GetComponent<Text>();
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append("dt:" + SystemInfo.deviceType + "   ");
        sb.Append("gdv:" + SystemInfo.graphicsDeviceVersion + "   ");
        sb.Append("gms:" + SystemInfo.graphicsMemorySize + "   ");
        sb.Append("sms:" + SystemInfo.systemMemorySize + "   ");
        sb.Append("pc:" + SystemInfo.processorCount + "   ");
        sb.Append("pf:" + SystemInfo.processorFrequency + "   ");
        sb.Append("pt:" + SystemInfo.processorType + "   ");
        // The string is built even when there is no Text component, and is then thrown away.
        if (text != null)
        {
            text.text = sb.ToString();
        }
    }
}
