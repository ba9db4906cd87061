/*
 * Waits until this object's PhotonView has a view ID, then notes the ID and whether the local
 * player owns it. It then removes the view and waits one frame. The local owner loads its truck
 * with that ID, while other players spawn a proxy from Resources and give it the ID. Finally the
 * object destroys itself.
 */
using System.Collections;
using UnityEngine;

public class MultiplayerInstantiator : Photon.PunBehaviour
{
    // Use this for initialization
    void Awake()
    {
        StartCoroutine(WaitForInit());
    }

    IEnumerator WaitForInit()
    {
        Debug.Log("Start Waiting");
        while (this.photonView.viewID == 0)
        {
            yield return 0;
        }
        int newViewID = this.photonView.viewID;
        bool thisIsUserView = this.photonView.isMine;
        // Unity's Destroy takes effect at the end of the frame, so the yield lets the view go
        // before its ID is reused.
        Destroy(this.photonView);
        yield return 0;
        Debug.Log("Done Waiting");
        if (thisIsUserView)
        {
            TruckSelectionGUI.Instance.LoadTruck(true, newViewID);
            Debug.Log("Made truck");
        }
        else
        {
            Debug.Log("Made Cube");
            GameObject truck = Instantiate(Resources.Load<GameObject>("YotaProxy"), Vector3.zero, Quaternion.identity) as GameObject;
            truck.GetComponent<PhotonView>().viewID = newViewID;
        }
        Destroy(this.gameObject);
    }
}
