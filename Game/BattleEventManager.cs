/*
 * Queues battle events raised on this client and, once per frame, hands each one to the progress,
 * player or enemy manager chosen by its sender's object type. Offline, Update passes the queue
 * straight to distributeData. In a room, each queued event goes out as a "monoEvent" RPC, and
 * monoEvent on each receiving client calls distributeOne. Awake publishes the component through
 * the static Instance. sendData and recvData write and read a count followed by nine fields per
 * event, in matching order.
 */
using UnityEngine;

public class BattleEventManager : Photon.MonoBehaviour
{

	#region member

	/// <summary>
	/// Capacity of the send queue; once sendCount_ reaches it, the add methods log and drop the
	/// event, so the 129th event queued before Update clears the queue is lost.
	/// </summary>
	public const int QUEUEMAX = 128;

	/// <summary>
	/// foreign data queue list.
	/// </summary>
	private BattleEventQueue[]	recvList_ = new BattleEventQueue[512];
	/// <summary>
	/// current number of foreign data queueing.
	/// </summary>
	private int					recvCount_;

	/// <summary>
	/// self data queue list.
	/// </summary>
	private BattleEventQueue[]	sendList_ = new BattleEventQueue[QUEUEMAX];
	/// <summary>
	/// current number of self data queueing.
	/// </summary>
	private int					sendCount_;

	[SerializeField]
	private ProgressManager			progressMan_;
	[SerializeField]
	private PlayerUnitManager		playerMan_;
	[SerializeField]
	private EnemyUnitManager		enemyMan_;

	private MonolithNetManager		netMan_;

	/// <summary>
	/// is true when in online.
	/// </summary>
	private bool					isOnline_;



	#endregion member



	#region method

	#region mono method

	void Awake()
	{
		// Instance returns null before Awake runs and after OnDestroy.
		instance_g = this;
	}

	void OnDestroy()
	{
		instance_g = null;
	}

	void Start()
	{
		// The view is added at runtime with a fixed view ID, so RPCs addressed to this view reach
		// the component on every client that uses the same ID.
		var pv = this.gameObject.AddComponent<PhotonView>();
		pv.observed = this;
		pv.viewID = 10;
	}

	void Update()
	{
		// Offline, queued events are dispatched locally in the same frame and the queue is reset.
		if (!BattleMain.isOnlineMode_g) {
			if (sendCount_ > 0) {
				distributeData(sendList_, sendCount_);
				sendCount_ = 0;
			}
		} else if (PhotonNetwork.inRoom) {
			for (int ii=0; ii<sendCount_; ++ii) {
				BattleEventQueue queue = sendList_[ii];
				// PhotonTargets.All includes this client, so local managers also receive their own
				// events through monoEvent rather than directly.
				this.commRPC("monoEvent", PhotonTargets.All, queue);
			}
			sendCount_ = 0;
		}
	}

#pragma warning disable 4014
	[System.Diagnostics.CodeAnalysis.SuppressMessage("ExRulesForStyleCop.MyCustomAnalyzer", "CR0080:MethodNameStyle")]
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
	}
#pragma warning restore 4014

	private void sendData(PhotonStream stream, PhotonMessageInfo info)
	{
		if (sendCount_ <= 0) {
			return;
		}

		// The count goes first so the reader knows how many records follow; the field order below
		// must match recvData's reads exactly.
		stream.SendNext(sendCount_);
		for (int ii=0; ii<sendCount_; ++ii) {
			BattleEventQueue queue = sendList_[ii];
			stream.SendNext(queue.time);
			stream.SendNext(queue.Sender.ToInt());
			stream.SendNext(queue.action);
			stream.SendNext(queue.arg0);
			stream.SendNext(queue.arg1);
			stream.SendNext(queue.arg2);
			stream.SendNext(queue.arg3);
			stream.SendNext(queue.arg4);
			stream.SendNext(queue.arg5);
		}
		sendCount_ = 0;
	}

	private void recvData(PhotonStream stream, PhotonMessageInfo info)
	{
		// Reads back the count and then nine values per record, in the order sendData wrote them;
		// the sender int lands in the order field.
		recvCount_ = (int)stream.ReceiveNext();
		for (int ii=0; ii<recvCount_; ++ii) {
			BattleEventQueue queue = recvList_[ii];
			queue.time		= (float)stream.ReceiveNext();
			queue.order		= (int)stream.ReceiveNext();
			queue.action	= (int)stream.ReceiveNext();
			queue.arg0		= (int)stream.ReceiveNext();
			queue.arg1		= (float)stream.ReceiveNext();
			queue.arg2		= (int)stream.ReceiveNext();
			queue.arg3		= (int)stream.ReceiveNext();
			queue.arg4		= (int)stream.ReceiveNext();
			queue.arg5		= (int)stream.ReceiveNext();
		}

		if (recvCount_ > 0) {
			distributeData(recvList_, recvCount_);
			recvCount_ = 0;
		}
	}

	private void distributeOne(BattleEventQueue queue)
	{
		ObjID sender = queue.Sender;
		// Any type other than Progress, Player or Enemy is logged and the event is dropped.
		switch (sender.Type)
		{
		case ObjID.OBJTYPE.Progress:
			progressMan_.appendEvent(queue);
			break;
		case ObjID.OBJTYPE.Player:
			playerMan_.appendEvent(queue);
			break;
		case ObjID.OBJTYPE.Enemy:
			enemyMan_.appendEvent(queue);
			break;
		default:
			Debug.LogWarning("illigal obj type : " + queue.Sender.Type);
			break;
		}
	}

	private void distributeData(BattleEventQueue[] list, int count)
	{
		for (int ii=0; ii<count; ++ii) {
			BattleEventQueue queue = list[ii];
			distributeOne(queue);
		}
	}

	#endregion mono method


	/// <summary>
	/// Does nothing outside a room, so callers need no check of their own.
	/// </summary>
	public void commRPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom) {
			return;
		}
		this.photonView.RPC(methodName, target, parameters);
	}

	public void addBattleEventQueue(BattleEventQueue queue)
	{
		if (sendCount_ >= QUEUEMAX) {
			Debug.Log("BattleEventQueue over error!!");
			return;
		}
		sendList_[sendCount_] = queue;
		++sendCount_;
	}
	/// <summary>
	/// Fills the next slot field by field, while the other overload stores the given queue whole.
	/// </summary>
	public void addBattleEventQueue(float time, int order, int action,
									int arg0, float arg1, int arg2, int arg3, int arg4, int arg5)
	{
		if (sendCount_ >= QUEUEMAX) {
			Debug.Log("BattleEventQueue over error!!");
			return;
		}
		// The slot index is taken before the count is incremented, so the write goes to the slot
		// that was free.
		int ind = sendCount_;
		++sendCount_;
		sendList_[ind].time		= time;
		sendList_[ind].order	= order;
		sendList_[ind].action	= action;
		sendList_[ind].arg0		= arg0;
		sendList_[ind].arg1		= arg1;
		sendList_[ind].arg2		= arg2;
		sendList_[ind].arg3		= arg3;
		sendList_[ind].arg4		= arg4;
		sendList_[ind].arg5		= arg5;
	}


	#endregion method




	#region rpc comm

	[RPC]
	public void monoEvent(BattleEventQueue queue)
	{
		distributeOne(queue);
	}


	#endregion rpc comm




	#region static

	private static BattleEventManager	instance_g;
	public static BattleEventManager	Instance	{
		get {	return	instance_g;		}
	}

	#endregion static
}
