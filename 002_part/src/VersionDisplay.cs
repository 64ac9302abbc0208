/*
 * Writes Application.version into this object's UILabel at Awake, if the label exists.
 */
using UnityEngine;

public class VersionDisplay : MonoBehaviour {

    // Use this for initialization
    void Awake()
    {
        UILabel lbl = GetComponent<UILabel>();
        if (lbl != null)
        {
            lbl.text = Application.version;
        }
    }
}
