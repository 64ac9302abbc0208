// Stand-in for the UI kit's label and UI camera (NGUI): only the members the game's scripts call.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UICamera : MonoBehaviour
{
}
