using UnityEngine;

/// <summary>
/// The store panel; EconomyManager.storeUI points at it, and its items' buttons call the store.
/// </summary>
public class ScrollStore : MonoBehaviour
{
}
