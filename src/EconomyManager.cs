using UnityEngine;

/// <summary>
/// This script is to be added on our global in game economy object
/// which acts as store and process transactions of coins in the game
/// </summary>
public class EconomyManager : MonoBehaviour
{

    /// <summary>
    /// Total number of coins that the player has with the player instance
    /// </summary>
    public int coins;

    /// <summary>
    /// The StoreUI in game object that has the active store UI
    /// Is not to be used directly instead is called uponby the
    /// purchase buttons
    /// </summary>
    public ScrollStore storeUI;
    /// <summary>
    /// Singleton implementation in which we define an instance and refer
    /// to it rather than instantiating, this makes more sense for a game like
    /// this, in which we always need one store but each level is loaded instantly
    /// to be reloaded/reused
    /// </summary>

    public GameObject storeUsedItem;
    public static EconomyManager instance;

    /// <summary>
    /// The first instance persists across scenes and later copies destroy their GameObject, so
    /// coins are held in one place.
    /// </summary>
    private void Awake()
    {

        if (instance == null)
        {
            instance = this;
            GameObject.DontDestroyOnLoad(this);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // else ignore
    }

   

    // Start is called before the first frame update
    void Start()
    {
        // Starts at 0 when nothing has been saved.
        coins = PlayerPrefs.GetInt("coins",0);
    }
    /// <summary>
    /// Syncs the coins in local memory to the player prefs
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt("coins", coins);
    }

    /// <summary>
    /// Used to reward coins to the player for in game actions
    /// </summary>
    /// <param name="coins"></param>
    public void AddCoins(int coins)
    {
        // This does not save. Coins added here persist only after Save is called.
        this.coins += coins;
    }

    public void OnItemUsed(Item purchasedItem)
    {
        // Only the first product is used. An empty products list throws.
        instance.storeUsedItem = purchasedItem.products[0];
    }

    /// <summary>
    /// Procedures to be done when an item is purchased in the
    /// store, which may include ad purchases or coin purchases
    /// </summary>
    /// <param name="purchasedItem"></param>
    public void OnItemPurchased(Item purchasedItem)
    {

        // A price of -1 marks an item paid for by watching a rewarded ad.
        if (purchasedItem.price == -1)//ad purhase
        {
            AdsManager.instance.ShowRewarded((giveReward) =>
            {
                // Purchase runs only when the ad flow reports true.
                if (giveReward)
                {
                    purchasedItem.Purchase();
                }
            });

        }
        else
        {
            // Not enough coins returns quietly, with nothing charged or granted.
            if (coins < purchasedItem.price)
            {
                return;
            }
            // The balance is saved before the item is granted. With 120 coins and a price of 50,
            // 70 is stored.
            coins -= purchasedItem.price;
            Save();
            purchasedItem.Purchase();
        }
    }
}
