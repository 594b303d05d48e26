/*
 * Keeps a networked animal carcass in sync, lets a hunter hold it and others eat from it, then
 * dissolves and destroys it. The PhotonView owner counts check_time while no hunter holds it and
 * writes pose, velocity, timer, food, hunter ID and flags on each serialize tick. Other clients
 * lerp towards the received pose and attach or release the hunter's HingeJoint when the hunter ID
 * changes. Remote hunting and eating go by RPC to the owner, or to the master client for scene
 * objects. Timeout or empty food calls Start_Destroy, and the owner calls PhotonNetwork.Destroy
 * once the dissolve reports done.
 */
using UnityEngine;
using System;


[Serializable]
public class Ragdoll_Animals : MonoBehaviour
{
	public float check_time;
	public float destroy_time = 30;
	public float eat = 30;
	public float eat_max = 100;
	
	public GameObject hunter;
	/// <summary>
	/// -1 means no hunter. This ID is what is sent over the network and compared on receipt.
	/// </summary>
	private int hunter_ID = -1;
	
	private bool destroy_flag;
	/// <summary>
	/// Last destroy_flag seen from the stream, so the remote dissolve start runs once per change.
	/// </summary>
	private bool destroy_flag_temp;
	
	public _ExtraShaders_Dissolve[] dissolve;
	
	private PhotonView _PhotonView;
	
	/// <summary>
	/// Set by the first received update. Until then the remote copy is not lerped, and that first
	/// update snaps the pose.
	/// </summary>
	private bool first_flag;
	
	private Vector3 correctPlayerPos = Vector3.zero; 			// We lerp towards this
	private Quaternion correctPlayerRot = Quaternion.identity; 	// We lerp towards this
	
	private bool isMaster;
	private object character_Info;
	
	public bool sound_flag;
	
	private bool destroy_completed_flag;
	
	public float velocity_magnitude = 2;
	
	public virtual void Start ()
	{		
		_PhotonView = GetComponent(typeof(PhotonView)) as PhotonView;
		// Carcass parts on the Ragdoll layer pass through each other.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Ragdoll"), LayerMask.NameToLayer("Ragdoll"));
		
		Set_ExtraShaders_Dissolve(false);
		
		if(_PhotonView.isMine)
		{
			isMaster = true;
			sound_flag = true;
			if(audio)
				audio.Play();
			
			// On the lava map the owner's carcasses time out after 17 seconds instead of the
			// configured destroy_time.
			if(Application.loadedLevelName == "WolfOnline_Map_Lava")
				destroy_time = 17;
		}
		
		rigidbody.sleepVelocity = 1;
		rigidbody.mass = 100;
		
		foreach(Rigidbody ragdoll_rigid in gameObject.GetComponentsInChildren(typeof(Rigidbody)))	
		{
			ragdoll_rigid.sleepVelocity = 1;
		}
	}
	
	public virtual void Update ()
	{
		if(destroy_completed_flag)
			return;
		
		if(destroy_flag)
		{
			// Only the owner destroys the networked object, and only once the dissolve is done.
			// destroy_completed_flag then stops all further Update work.
			if(Get_ExtraShaders_Dissolve() && _PhotonView.isMine)
			{
				
				PhotonNetwork.Destroy(gameObject);
				destroy_completed_flag = true;
			}
		}
		else
		{
			if(hunter == null)
			{
				// Only the owner advances the timer. Other clients take check_time from the
				// stream.
				if(_PhotonView.isMine)
					check_time += Time.deltaTime;
				
				
				// Once no hunter holds it, the carcass becomes edible again.
				if(LayerMask.LayerToName(gameObject.layer) == "Ragdoll_No_Eat")
					Set_GameObject_Layer("Ragdoll");
			}
			
			// For example, with destroy_time 30 and no hunter, dissolving starts after 30 seconds.
			// Set_Eat, Set_Hunter on the owner and Net_Set_Hunter reset the count to 0.
			if(check_time >= destroy_time)
			{
				Debug.Log("====================================================================================");
				Debug.Log("_PhotonView.isMine=====================" + _PhotonView.isMine);
				Debug.Log("check_time: " + check_time);
				Debug.Log("destroy_time: " + destroy_time);
				Debug.Log("check_time=====================");
				Start_Destroy();
			}
		}

		
		
		if(_PhotonView.isMine)
		{
			if(!isMaster)
				isMaster = true;
		}
		else if(first_flag && hunter == null)
		{
			// Remote copies correct towards the owner's pose only while moving faster than
			// velocity_magnitude. Each frame closes 5×deltaTime of the gap, about a tenth at 50
			// fps.
			if(rigidbody.velocity.magnitude <= velocity_magnitude)
				return;
			
			transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 5);
			transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 5);
		}
	}
    
	public virtual void Start_Destroy()
	{
		Debug.Log("Start_Destroy=======================");
		
		Set_GameObject_Layer("Ragdoll_No_Eat");
		Set_ExtraShaders_Dissolve(true);
		
		destroy_flag = true;
	}
	
	/// <summary>
	/// Reports done when there are no dissolve effects, or when any one has m_fTime of at least
	/// 0.9.
	/// </summary>
	public virtual bool Get_ExtraShaders_Dissolve()
	{
		if(dissolve.Length == 0)
			return true;
		
		for(int i=0; i<dissolve.Length; i++)
			if(dissolve[i].m_fTime >= 0.9f)
				return true;
		
		return false;
	}
	
	public virtual void Set_ExtraShaders_Dissolve(bool flag)
	{
		for(int i=0; i<dissolve.Length; i++)
			if(dissolve[i])
				dissolve[i].enabled = flag;
	}
	
	/// <summary>
	/// The owner takes the hunter directly and restarts the timer. Otherwise the ID goes by RPC to
	/// the master client for scene objects, or to the owner, whose Net_Set_Hunter applies it.
	/// </summary>
	public virtual void Set_Hunter(GameObject _hunter)
	{
		hunter_ID = (_hunter.GetComponent(typeof(PhotonView)) as PhotonView).viewID;
		
		if(_PhotonView.isMine)
		{
			hunter = _hunter;
			check_time = 0;
		}	
		else if(_PhotonView.isSceneView)
			_PhotonView.RPC("Net_Set_Hunter", PhotonTargets.MasterClient, hunter_ID);
		else
			_PhotonView.RPC("Net_Set_Hunter", _PhotonView.owner, hunter_ID);
	}
	
	public virtual void Reset_Hunter()
	{
		hunter_ID = -1;
		
		if(_PhotonView.isMine)
		{
			hunter = null;
		}
		else if(_PhotonView.isSceneView)
			_PhotonView.RPC("Net_Set_Hunter", PhotonTargets.MasterClient, hunter_ID);
		else
			_PhotonView.RPC("Net_Set_Hunter", _PhotonView.owner, hunter_ID);
	}
	
	/// <summary>
	/// The food change is always applied on the owning side through Net_Set_Eat, never locally
	/// here.
	/// </summary>
	public virtual void Send_Eat(float _eat)
	{
		if(_PhotonView.isSceneView)
			_PhotonView.RPC("Net_Set_Eat", PhotonTargets.MasterClient, _eat);
		else
			_PhotonView.RPC("Net_Set_Eat", _PhotonView.owner, _eat);
	}
	
	public virtual void Set_Eat(float _eat)
	{
		if(destroy_flag)
			return;
		
		// For example, eat 30 and three bites of 10 reach 0 on the third bite and start the
		// dissolve. Once destroy_flag is set, further bites are ignored.
		eat = eat - _eat;
		check_time = 0;
		
		if(eat <= 0)
		{
			Debug.Log("Set_Eat=====================");
			Start_Destroy();
		}
	}
	
	public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Reads must follow the same order as writes: position, rotation, velocity, check_time,
		// eat, hunter ID, sound_flag, destroy_flag.
		if(stream.isWriting)
		{
			stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
			stream.SendNext(rigidbody.velocity);
			
            stream.SendNext(check_time);
            stream.SendNext(eat);
			
			stream.SendNext(hunter_ID);
			
			stream.SendNext(sound_flag);
			
			stream.SendNext(destroy_flag);
			
			// sound_flag goes out true only in the first write after Start. After that every later
			// write sends false.
			sound_flag = false;
		}
		else
		{
            correctPlayerPos = (Vector3) stream.ReceiveNext();
            correctPlayerRot = (Quaternion) stream.ReceiveNext();
            
			Vector3 velocity	= (Vector3) stream.ReceiveNext();
            
			// The owner's velocity is applied only while no hunter holds the carcass and only
			// above velocity_magnitude.
			if(hunter == null)
			{
				if(velocity.magnitude > velocity_magnitude)
            		rigidbody.velocity = velocity;
			}
					
			
			check_time = (float) stream.ReceiveNext();
            eat = (float) stream.ReceiveNext();
			
			int hunter_ID_temp = (int) stream.ReceiveNext();
			
			sound_flag = (bool) stream.ReceiveNext();
			
			destroy_flag = (bool) stream.ReceiveNext();
			
			// A changed hunter ID attaches the new hunter's joint, or releases it when the ID is
			// -1.
			if(hunter_ID != hunter_ID_temp)
			{
				hunter_ID = hunter_ID_temp;
				Set_Hunter();
			}
			
			if(!first_flag)
			{
				first_flag = true;
				transform.position = correctPlayerPos;
				transform.rotation = correctPlayerRot;
				
				Debug.Log("==============================sound_flag: " + sound_flag);
				
				if(sound_flag && audio)
					audio.Play();
			}
			
			// On remote copies, entering dissolve marks the parts as not edible and starts the
			// effects once per change.
			if(destroy_flag != destroy_flag_temp)
			{
				destroy_flag_temp = destroy_flag;
				
				Set_GameObject_Layer("Ragdoll_No_Eat");
				Set_ExtraShaders_Dissolve(true);
			}
			

		}		
	}
	
	public virtual void Set_Hunter()
	{
		// -1 releases the hold: it clears the hunter's HingeJoint, drops the reference and makes
		// the parts edible again.
		if(hunter_ID == -1)
		{
			if(hunter)
			{
				HingeJoint hingeJoint = hunter.GetComponentInChildren(typeof(HingeJoint)) as HingeJoint;
				hingeJoint.connectedBody = null;
								
				hunter = null;
				
				Set_GameObject_Layer("Ragdoll");
			}
		}
		else
		{	
			// If no PhotonView has this ID, hunter stays null and nothing is attached.
			hunter = Find_Player(hunter_ID);
			if(hunter == null)
				return;
				
			CatchPoint catchPoint = gameObject.GetComponentInChildren(typeof(CatchPoint)) as CatchPoint;
			
			Set_GameObject_Layer("Ragdoll_No_Eat");
			
			HingeJoint hingeJoint = hunter.GetComponentInChildren(typeof(HingeJoint)) as HingeJoint;
			// The hunter's joint is tied to the Rigidbody of this carcass's CatchPoint, so the
			// carcass follows the hunter.
			hingeJoint.connectedBody = catchPoint.gameObject.GetComponent<Rigidbody>();
			
			
		}
	}
	
	public virtual GameObject Find_Player(int _hunter_ID)
	{
		PhotonView find_photonView = PhotonView.Find(_hunter_ID);
		
		return (find_photonView != null) ? find_photonView.gameObject : null;
	}
	
	

	public virtual void Set_GameObject_Layer(String name)
	{
		// Sets the layer on every GameObject in this hierarchy that carries a Rigidbody, including
		// this one if it has one.
		foreach(Rigidbody obj in gameObject.GetComponentsInChildren(typeof(Rigidbody)))	
			obj.gameObject.layer = LayerMask.NameToLayer(name);
	}
	
	
	
	/// <summary>
	/// Runs on the owning side. It restarts check_time, so the timeout counts from the latest
	/// hunter change.
	/// </summary>
	[RPC]
	public virtual void Net_Set_Hunter(int _hunter_ID)
	{
		Debug.Log("hunter========================="+_hunter_ID);
			
		hunter_ID = _hunter_ID;
		check_time = 0;
		
		Set_Hunter();
	}
	
	
	[RPC]
	public virtual void Net_Set_Eat(float _eat)
	{
		Set_Eat(_eat);
	}
}
