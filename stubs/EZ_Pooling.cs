// Stand-in for the EZ Pooling plug-in: a component on the scene's pool object, whose children are the
// pooled instances. preload copies of each prefab are made at Awake, inactive.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
    public class EZ_PoolManager : MonoBehaviour
    {
        public Transform[] prefabs = new Transform[0];
        public int preload;
        static EZ_PoolManager pool;
        Dictionary<Transform, Transform> madeFrom = new Dictionary<Transform, Transform>();

        void Awake()
        {
            pool = this;
            foreach (Transform prefab in prefabs)
                for (int i = 0; i < preload; i++) Make(prefab).gameObject.SetActive(false);
        }

        Transform Make(Transform prefab)
        {
            Transform made = Instantiate(prefab.gameObject).transform;
            made.SetParent(transform);
            madeFrom[made] = prefab;
            return made;
        }

        /// <summary>An inactive instance of the prefab from the pool, or a new one, placed and activated.</summary>
        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            Transform found = null;
            foreach (Transform child in pool.transform)
                if (found == null && !child.gameObject.activeSelf && pool.madeFrom.TryGetValue(child, out Transform from) && from == prefab)
                    found = child;
            if (found == null)
            {
                found = pool.Make(prefab);
                found.gameObject.SetActive(false);
            }
            found.position = position;
            found.rotation = rotation;
            found.gameObject.SetActive(true);
            return found;
        }

        public static void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            instance.SetParent(pool.transform);
        }
    }
}
