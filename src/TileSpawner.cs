/*
 * Lays ground tiles left to right, 10 units apart, choosing a random prefab for each tile. Four
 * tiles are placed at start, and each GroundTile requests one more on its first player contact.
 * Queued tiles are destroyed oldest first, which bounds how many exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileSpawner : MonoBehaviour
{
    private Queue<GameObject> _mCurrentTiles = new Queue<GameObject>();

    [SerializeField] private List<GroundTile> _mTileTypes;

    private int _mCurrentIndex = 0;
    private const int _mTileLimit = 6;

    void Start()
    {
        SpawnNewTile();
        SpawnNewTile();
        SpawnNewTile();
        SpawnNewTile();
    }

    public void SpawnNewTile()
    {
        // When the count reaches 7, one tile is destroyed before the new one is added, so seven
        // tiles remain.
        if (_mCurrentTiles.Count > _mTileLimit )
        {
            var oldTile = _mCurrentTiles.Dequeue();

            Destroy(oldTile);
        }

        var tilePosition = new Vector3(_mCurrentIndex*10, 0);

        var randomIndex = Random.Range(0, _mTileTypes.Count);

        var tile = Instantiate(_mTileTypes[randomIndex], tilePosition, Quaternion.identity);
        _mCurrentTiles.Enqueue(tile.gameObject);
        _mCurrentIndex++;
    }

    public int GetRandomWeightedIndex(int[] weights)
    {
        float weightSum = 0f;

        for (int i = 0; i < weights.Length; i++)
        {
            weightSum += weights[i];
        }

        int j = 0;
        int k = weights.Length - 1;

        // Each index j is picked with chance weights[j] divided by the weight that remains. If
        // every earlier index fails, the last index is returned.
        while (j < k)
        {
            if (Random.Range(0f, weightSum) < weights[j])
            {
                return j;
            }
            weightSum -= weights[j++];
        }

        return j;
    }
}
