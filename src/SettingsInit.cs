/*
 * Holds three static settings with defaults: high quality, difficulty 2 and speed 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsInit : MonoBehaviour
{
    public static bool LowQuality = false;
    public static float difficulty = 2;
    public static float speed = 3;
}
