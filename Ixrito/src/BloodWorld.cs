/*
 * Updates every tile in the array each frame. For each tile it applies queued hits, then dries the
 * blood, then pushes the values to the material, in that order.
 */
using UnityEngine;

public class BloodWorld : MonoBehaviour
{

    [SerializeField]
    private BloodWorldTile[] _bloodTiles;

    private int _totalTiles;

    // Use this for initialization
    void Start()
    {
        // The count is cached once, so tiles assigned to the array after Start are not updated.
        _totalTiles = _bloodTiles.Length;
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < _totalTiles; i++)
        {
            BloodWorldTile tile = _bloodTiles[i];
            tile.ManualUpdate();
            tile.Darken();
            tile.UpdateMaterial();
        }
    }

    [ContextMenu("Get Tiles")]
    private void GetTiles()
    {
        _bloodTiles = GetComponentsInChildren<BloodWorldTile>();
    }
}
