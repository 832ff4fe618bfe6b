/*
 * Maps element and logo names to sprites, using an asset loaded from Resources under
 * "ElementInfo". Names and sprites sit in parallel lists that are matched by index. On first use,
 * each static lookup copies the asset's list references into static caches, then scans them
 * linearly. An unknown name logs an error and returns the first sprite in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElementInfo : ScriptableObject
{
    [Header("Nombres de los elementos y sus sprites")]
    public List<string> ElementNames;
    public List<Sprite> ElementSprites;
    static List<string> CachedElementNames;
    static List<Sprite> CachedElementSprites;

    public List<string> LogoNames;
    public List<Sprite> LogoSprites;
    static List<string> CachedLogoNames;
    static List<Sprite> CachedLogoSprites;

    public static Sprite SpriteFromString(string ElementName)
    {
        // Only the names cache is tested, so both caches are filled together and stay in step.
        if (CachedElementNames == null)
        {
            CachedElementNames = ((ElementInfo)Resources.Load("ElementInfo")).ElementNames;
            CachedElementSprites = ((ElementInfo)Resources.Load("ElementInfo")).ElementSprites;
        }
        for (int i = 0; i < CachedElementNames.Count; i++)
        {
            if (CachedElementNames[i] == ElementName)
            {               
                return CachedElementSprites[i];
            }
        }
        Debug.LogError("Element Sprite not found!!");
        return CachedElementSprites[0];
    }

    public static Sprite LogoFromString(string logoName)
    {
        if (CachedLogoNames == null)
        {
            CachedLogoNames = ((ElementInfo)Resources.Load("ElementInfo")).LogoNames;
            CachedLogoSprites = ((ElementInfo)Resources.Load("ElementInfo")).LogoSprites;
        }
        for(int i=0 ; i<CachedLogoNames.Count; i++)
        {
            if (CachedLogoNames[i] == logoName)
            {
                Debug.Log("For " + logoName + " looking for " + CachedLogoNames[i] + " " + CachedLogoSprites[i]);
                return CachedLogoSprites[i];
            }
        }
                Debug.LogError("Element Logo not found!!");
                return CachedLogoSprites[0];
    }

    /// <summary>
    /// Loads the asset on every call instead of reading the static cache.
    /// </summary>
    public static List<string> GetElementNames(){
            return((ElementInfo)Resources.Load("ElementInfo")).ElementNames;
    }
}
