/*
 * MonoBehaviour holding a TextMesh and a SpawnPoint that is set through a private method.
 */
using UnityEngine;

public class SpawnPointIndicator : MonoBehaviour
{

    public TextMesh myText;
    private SpawnPoint _spawnPoint;

    private void associate_spawn_point(SpawnPoint p)
    {
        _spawnPoint = p;
    }
}
