/*
 * Keeps instances of one prefab, picked in Start by belretoPool or by Config's unlock value, and
 * hands them out round-robin. Occupy creates pooledAmount inactive children, GetPooledObject
 * returns the next free slot or grows the list, and Clear destroys them all. Occupy needs the
 * prefab, so it must run after Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {

   public GameObject[] pooledObject;
   private GameObject curPrefab;
   private List<GameObject> pooledObjects;
   public int pooledAmount = 20;
   public bool willGrow = true;

	public bool autoOccupy;

	public bool belretoPool;

   // Use this for initialization
   void Start () {
      if(belretoPool)
      {
         curPrefab = pooledObject[0];
      }else{
         // PAPRIKA reuses slot 0 like REGULAR, and CHEESE reads slot 3, so this path needs at
         // least four prefabs.
         switch(Config.DoritosUnlock){
            case Config.DORITOSUNLOCK.REGULAR:
               curPrefab = pooledObject[0];
               break;
            case Config.DORITOSUNLOCK.COOL:
               curPrefab = pooledObject[1];
               break;
            case Config.DORITOSUNLOCK.PEPPER:
               curPrefab = pooledObject[2];
               break;
            case Config.DORITOSUNLOCK.CHEESE:
               curPrefab = pooledObject[3];
               break;
            case Config.DORITOSUNLOCK.PAPRIKA:
               curPrefab = pooledObject[0];
               break;
         }
      }
		if (autoOccupy) {
			Occupy();
		}
   }

	public void Clear() {
		// A null prefab means none was picked, so there is nothing to destroy.
		if (curPrefab == null) return;
		Debug.Log("destroying pooled objects :" + pooledObjects.Count);
		for (int i = 0; i < pooledObjects.Count; i++) {
			Destroy(pooledObjects[i]);
		}
		pooledObjects.Clear();
	}

	public void Occupy() {
		// Because the list starts fresh, the loop creates exactly pooledAmount objects.
		pooledObjects = new List<GameObject>();
		for (int i = pooledObjects.Count; i < pooledAmount; i++) {
			GameObject go = Instantiate(curPrefab);
			go.transform.parent = transform;
			go.SetActive(false);
			pooledObjects.Add(go);
		}
	}

	public List<GameObject> GetActiveInHierarchy() {
		List<GameObject> list = new List<GameObject> ();
		for (int i = 0; i < pooledObjects.Count; i++) {
			if(pooledObjects[i].activeInHierarchy) {
				list.Add(pooledObjects[i]);
			}
		}
		return list;
	}

	int index = 0;
   public GameObject GetPooledObject()
   {
		if (pooledObjects == null) return null;
		// Wraps the cursor; e.g. with 20 objects, index 20 goes back to 0.
		if(index >= pooledObjects.Count) index = 0;
		// Only the slot under the cursor is checked. If it is busy, the pool grows or returns null
		// instead of searching further.
		if (!pooledObjects[index].activeInHierarchy) {
			return pooledObjects[index++];
		}

      if(willGrow)
      {
         GameObject go = Instantiate(curPrefab);
         pooledObjects.Add(go);
         return go;
      }
      return null;
   }
}
