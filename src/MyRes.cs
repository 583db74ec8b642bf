/*
 * Fills a 53-slot sprite table with the sprites from five resource folders, loaded in folder order
 * and packed one after another. Manager indexes this table by card code and uses index 52 as the
 * face-down image.
 */
using UnityEngine;

public class MyRes {
    public Sprite[] deck;

    public int load()
    {
        Sprite[] spArray;

        int k = 0;
        // The five folders together must hold at most 53 sprites, or the copy runs past the array.
        deck = new Sprite[53];
        spArray = Resources.LoadAll<Sprite>("big01");
        // Returns -1 if LoadAll gives null; on success it returns 0 and logs how many sprites were
        // stored.
        if (spArray == null)
            return -1;
        for (int i = 0; i < spArray.Length; i++)
        {
            deck[k] = spArray[i];
            k++;
        }
        spArray = Resources.LoadAll<Sprite>("big02");
        if (spArray == null)
            return -1;
        for (int i = 0; i < spArray.Length; i++)
        {
            deck[k] = spArray[i];
            k++;
        }
        spArray = Resources.LoadAll<Sprite>("big03");
        if (spArray == null)
            return -1;
        for (int i = 0; i < spArray.Length; i++)
        {
            deck[k] = spArray[i];
            k++;
        }
        spArray = Resources.LoadAll<Sprite>("big04");
        if (spArray == null)
            return -1;
        for (int i = 0; i < spArray.Length; i++)
        {
            deck[k] = spArray[i];
            k++;
        }
        spArray = Resources.LoadAll<Sprite>("bigb");
        if (spArray == null)
            return -1;
        for (int i = 0; i < spArray.Length; i++)
        {
            deck[k] = spArray[i];
            k++;
        }
        Debug.Log("cards " + k);
        return 0;


    }
}
