/*
 * Spawns one randomly chosen character prefab under the child named Holder at start and drives its
 * Animator with money-giving triggers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    public List<GameObject> characters;
    private System.Random randomObject = new System.Random();
    public GameObject charInstance;
    public Animator Anim;
    void Start()
    {
        // The upper bound is exclusive, so any entry can be picked; an empty list fails at the
        // indexing below.
        int index = randomObject.Next(0, characters.Count);
        GameObject randomChar = characters[index];
        Transform group = transform.Find("Holder");
        charInstance = Instantiate(randomChar, group);
        Anim = charInstance.GetComponentInChildren<Animator>();
        
    }

    public void giveMoney()
    {
        // Both trigger methods rely on Start having run, since Anim is assigned there.
        Anim.SetTrigger("GiveMoney");
    }
    public void stopGiveMoney()
    {
        Anim.SetTrigger("StopGivingMoney");
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
