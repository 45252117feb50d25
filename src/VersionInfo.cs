/*
 * Shows Application.version once at start, with "V" in front and " Beta" after it.
 */
using UnityEngine;
using TMPro;
public class VersionInfo : MonoBehaviour
{
    public TMP_Text Version;
    void Start()
    {
        Version.SetText("V" + Application.version + " Beta");
    }
}
