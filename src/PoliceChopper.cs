/*
 * Each frame the chopper steers toward the player's car at its own height and turns its body and
 * gun toward it. Within fireDistance it runs a fire cycle: two seconds of particles and sound,
 * then three seconds of silence. Only one cycle runs at a time, because the firing handle is
 * cleared only at the end. Gun particles hitting a collider tagged "Player" take 5 hp from the
 * attached Player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoliceChopper : MonoBehaviour {

	public float moveSpeed = 1;
	public float fireDistance = 5;
	[SerializeField] private ParticleSystem m_gunPS;
	[SerializeField] private Rigidbody m_rb;
	[SerializeField] private AudioSource m_gunAudio;

	Transform m_gunTsm;
	public Transform gunTsm {
		get {
			if (m_gunTsm != null)
				return m_gunTsm;
			return m_gunTsm =  m_gunPS.GetComponent<Transform> ();
		}
	}

	Transform m_tsm;
	public Transform tsm {
		get {
			if (m_tsm != null)
				return m_tsm;
			return m_tsm =  GetComponent<Transform> ();
		}
	}
	
	void Awake(){
		var listener = m_gunPS.gameObject.AddComponent<ParticleEventListener> ();
		listener.onParticleCollision += (evt) => {
            if( evt.collider.tag == "Player") {
                var player = evt.collider.FindAttachment<Player>();
                if(player) {
                    player.hp -= 5;
                }
            }
		};

		// Emission stays off until the first fire cycle turns it on.
		m_gunPS.enableEmission = false;
	}
	

	void Update()
	{
		var player = Player.instance;
		if (!player)
			return;

		var playerPos = player.carTsm.position;
		// Flattening the target to the chopper's own height keeps the chase horizontal and leaves
		// dir with no vertical part.
		playerPos.y = tsm.position.y;
		var dir = playerPos - tsm.position;
		// Velocity eases toward a unit vector, so the speed settles near 1; moveSpeed only sets
		// how quickly it gets there (moveSpeed 1 at deltaTime 0.02 closes 2% of the gap per
		// frame).
		m_rb.velocity = Vector3.Lerp (m_rb.velocity, dir.normalized, Time.deltaTime * moveSpeed);
		// Within 1 unit the body stops turning, so it never aims along a near-zero direction.
		if( dir.magnitude > 1) {
			tsm.rotation = Quaternion.Slerp (tsm.rotation, Quaternion.LookRotation (dir), Time.deltaTime * 1f);
		}

		gunTsm.rotation = Quaternion.Slerp (gunTsm.rotation,  Quaternion.LookRotation(player.carTsm.position - tsm.position), Time.deltaTime * 5);
		if (dir.magnitude < fireDistance && firing == null) {
			gunTsm.LookAt (player.carTsm.position);
			firing = StartCoroutine (Fire ());
		}


	}

	Coroutine firing;
	IEnumerator Fire(){
		m_gunPS.enableEmission = true;
		m_gunAudio.volume = 1;
		yield return new WaitForSeconds (2.0f);
		m_gunPS.enableEmission = false;
		m_gunAudio.volume = 0;
		yield return new WaitForSeconds (3.0f);
		// Clearing the handle lets Update start the next cycle.
		firing = null;
	}


	float callTheCarTimer;
}
