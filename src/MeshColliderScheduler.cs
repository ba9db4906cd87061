/*
 * Makes the truck's rigidbody kinematic and shows the loading screen, then adds a MeshCollider
 * with SetupLevel's dirt physic material to each direct child of this object over several frames,
 * reporting progress. Once all are added it sets the level's objectives, marks the level loaded,
 * sets audio volume to 1, hides the loading screen and makes the rigidbody non-kinematic so the
 * truck can move again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeshColliderScheduler : MonoBehaviour {
	int index;
	List<GameObject> colliderObjects = new List<GameObject> ();
	Prime31.TransitionKit.GigabitFadeTransition blur = new Prime31.TransitionKit.GigabitFadeTransition (){ duration = 1f, fadeToColor = Color.black, isStillLoading = true, startFaded = true };

	// Use this for initialization
	void Awake () {
		foreach (Transform C in this.transform) {
			colliderObjects.Add(C.gameObject);
		}

		TruckMainSlave.Instance.rigidbody.isKinematic = true;
		LevelManager.Instance.loadingWorld.SetActive (true);
		LevelManager.Instance.loadingWorld.GetComponent<LoadingWorld>().Show();
		StartCoroutine (AddMeshCollider ());
	}


	IEnumerator AddMeshCollider() {

		yield return 0;
		LevelManager.Instance.loadingWorld.GetComponent<LoadingWorld>().Reset();
		LevelManager.Instance.loadingWorld.GetComponent<LoadingWorld>().Show();
		// One frame is yielded after every fifth collider; e.g. with 12 children, progress shows
		// 5/12 and 10/12, and the last two are added without another update.
		while(index <= colliderObjects.Count-1) {
			MeshCollider collider1 = colliderObjects[index].AddComponent<MeshCollider>();
			collider1.smoothSphereCollisions = true;
			collider1.sharedMaterial = SetupLevel.Instance.dirt;
			index++;
			if(index % 5 == 0) {
				LevelManager.Instance.loadingWorld.GetComponent<LoadingWorld>().Increment ((float)index / (float)colliderObjects.Count);
				yield return 0;
			}
		}
		Objectives.ObjectiveManager.SetObjectivesAtLevelStart ();
		yield return 0;
		SetupLevel.Instance.isLevelLoaded = true;
		AudioListener.volume = 1f;
		LevelManager.Instance.loadingWorld.GetComponent<LoadingWorld>().Reset();
		LevelManager.Instance.loadingWorld.SetActive (false);
		blur.isStillLoading = false;
		TruckMainSlave.Instance.rigidbody.isKinematic = false;
	}
}
