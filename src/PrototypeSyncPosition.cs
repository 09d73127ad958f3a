/*
 * Syncs a transform over Photon. The owner writes position and then rotation on each serialize
 * tick, and other clients read them in the same order into targets. Subclasses call UpdateMovement
 * to ease remote copies toward those targets at Time.deltaTime times 5.
 */
using UnityEngine;

public class PrototypeSyncPosition : Photon.MonoBehaviour {

	private Vector3 correctPlayerPos;
	private Quaternion correctPlayerRot;
	protected Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	protected void UpdateMovement()
	{
		if(!photonView.isMine)
		{
			// A zero target means nothing has been received yet, so the transform is left where it
			// is.
			if(correctPlayerPos != Vector3.zero)
			{
				this.myTransform.position = Vector3.Lerp(this.myTransform.position, correctPlayerPos, Time.deltaTime * 5);
				this.myTransform.rotation = Quaternion.Lerp(this.myTransform.rotation, correctPlayerRot, Time.deltaTime * 5);
			}
			Debug.Log(correctPlayerPos);
		}
	}
	
	protected void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			// We own this player: send the others our data
			stream.SendNext(this.myTransform.position);
			stream.SendNext(this.myTransform.rotation);
		}
		else
		{
			// Network player, receive data
			correctPlayerPos = (Vector3)stream.ReceiveNext();
			correctPlayerRot = (Quaternion)stream.ReceiveNext();
		}
	}
}
