using System.Collections;
using UnityEngine;

/// <summary>
/// Places the map's decorations on free cells and tints the ground for the chosen map.
/// </summary>
public class NdMapGenerator : MonoBehaviour
{
    // Offsets world coordinates into non-negative indices of Decorations.
    public static int Dec_Eq = 200;
    // Cell [x + Dec_Eq, y + Dec_Eq] is 1 when taken.
    public static int[,] Decorations;
    public GameObject Barrel, RareBarrel, Apple;
    public SpriteRenderer Ground;

    void Awake()
    {
        Decorations = new int[2 * Dec_Eq, 2 * Dec_Eq];
    }

    /// <summary>
    /// Waits one frame so that Movement.Start has marked the player's cells.
    /// </summary>
    IEnumerator Start()
    {
        if (NewGameButtons.map_type == 1)
            Ground.color = Color.white;
        else
            Ground.color = Color.green;
        yield return null;
        Place(Barrel, 80);
        Place(RareBarrel, 10);
        Place(Apple, 40);
    }

    void Place(GameObject decoration, int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            int x, y;
            do
            {
                x = Random.Range(-190, 190);
                y = Random.Range(-75, 76);
            } while (Decorations[x + Dec_Eq, y + Dec_Eq] == 1);
            Decorations[x + Dec_Eq, y + Dec_Eq] = 1;
            Instantiate(decoration, new Vector3(x, y, 0), decoration.transform.rotation).SetActive(true);
        }
    }
}
