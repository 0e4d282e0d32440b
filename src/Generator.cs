using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the role prefab: while the role climbs it keeps lotus groups placed ahead of it, taking the
/// next chunk of the current season from ObjectPool, and destroys the groups left far below.
/// </summary>
public class Generator : MonoBehaviour
{
    /// <summary>
    /// The groups placed in this run, oldest first.
    /// </summary>
    public List<GameObject> objectsList = new List<GameObject>();
    public float groupHeight = 20f;
    public float aheadDistance = 40f;
    public float behindDistance = 40f;

    float nextGroupY;

    void Start()
    {
        nextGroupY = transform.position.y + groupHeight;
    }

    void Update()
    {
        float roleY = transform.position.y;
        while (nextGroupY < roleY + aheadDistance)
        {
            // A null chunk leaves a gap; the call has still moved the season on.
            GameObject prefab = Singleton<ObjectPool>.Instance.getLotusGroup(GlobalManager.GloCurrentSeason);
            if (prefab != null)
            {
                GameObject group = Instantiate(prefab);
                group.transform.position = new Vector3(0, nextGroupY, 0);
                objectsList.Add(group);
                Singleton<ObjectPool>.Instance.recycleLotusGroup();
            }
            nextGroupY += groupHeight;
        }

        for (int i = objectsList.Count - 1; i >= 0; i--)
        {
            if (objectsList[i].transform.position.y < roleY - behindDistance)
            {
                Destroy(objectsList[i]);
                objectsList.RemoveAt(i);
            }
        }
    }
}
