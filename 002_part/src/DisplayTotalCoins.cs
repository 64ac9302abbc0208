using UnityEngine;
using SelnetixGames;

public class DisplayTotalCoins : MonoBehaviour
{
    [SerializeField] UILabel label;

	// Use this for initialization
    void Awake()
    {
        label.text = DataManager.totalCoins.ToString();
	}
	
	// Update is called once per frame
    void Update()
    {
        // Re-read every frame so the label follows coin changes made anywhere.
        label.text = DataManager.totalCoins.ToString();
	}
}
