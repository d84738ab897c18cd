/*
 * Two Unity contracts: per-view stream serialization, and a pool that instantiates and destroys
 * objects by prefab id.
 */
using UnityEngine;

public interface IPunObservable
{
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info);
}

public interface IPunPrefabPool
{
	GameObject Instantiate (string prefabId, Vector3 position, Quaternion rotation);
	void Destroy (GameObject gameObject);
}
