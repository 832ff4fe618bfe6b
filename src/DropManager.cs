using UnityEngine;

/*
This script is in charge of generating renwards on victory against a given enemy based on his level.
*/

public class DropManager : MonoBehaviour
{

    public DropManager()
    {

    }

    public int getGoldDropByLevel(int level)
    {
        // Rounded up, e.g. level 3 gives 4 + 7.5 = 11.5, so 12 gold.
        return (int)Mathf.Ceil(4f + 2.5f * level);
    }

}
