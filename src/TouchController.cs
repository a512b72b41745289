/*
 * Lets the player grab a "ragdoll"-tagged object, drag it, and fling it on release, using the
 * mouse in the editor and touches on iPhone, Android and the Windows player. A press raycasts up
 * to 100 units and records the hit object, the world point under the pointer at the ragdoll's
 * depth, and the time, then sets PlayerController.picked. While held, the object follows the
 * pointer in x and y. Release pushes it along the drag with strength from drag speed. Input is
 * ignored while EnemySpawner.PAUSE is set.
 */
using UnityEngine;

public class TouchController : MonoBehaviour {
	
	private GameObject ragdoll;
	private bool pickUp;
	/// <summary>
	/// Only the touch with this id may drag or release the ragdoll; other fingers are ignored while
	/// it is held.
	/// </summary>
	private int fingerId; //the finger that holds the ragdoll
	
	//variables to get start and end point of touch and release to give force
	private float startTime;
	private float endTime;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private float speed,distance,time;
	private Vector3 direction;

	private Vector3 position;
	private Vector3 fixedPosition;
	private float distanceCal; //distance from camera to ragdoll based off z and y offsets
	
	private PlayerController controller;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		//for editor testing on desktop with mouse
		if( Application.isEditor && !EnemySpawner.PAUSE ) {
			if( Input.GetMouseButton( 0 ) ) {
				Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
				RaycastHit hit;
				if( Physics.Raycast( ray, out hit, 100.0f ) ) {
					if( hit.collider.gameObject.tag == "ragdoll" ) {
						ragdoll = hit.collider.gameObject;
						
						// The ragdoll keeps its original z while held; only x and y follow the
						// pointer.
						fixedPosition.z = ragdoll.transform.position.z;
						
						position.z = ragdoll.transform.position.z - Camera.main.transform.position.z;
						position.y =  Camera.main.transform.position.y - ragdoll.transform.position.y;  //signs are opposite because of the orientation
						
						// Camera-to-ragdoll distance in the y/z plane, used as the depth for
						// ScreenToWorldPoint so the pointer maps onto the ragdoll's distance.
						// Example: camera at y=10, z=-10 and ragdoll at y=2, z=0 give 8 and 10, so
						// the depth is sqrt(164), about 12.8.
						distanceCal = Mathf.Sqrt(position.y * position.y +position.z * position.z);
						
						startPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distanceCal));
						startTime = Time.time;
						
						controller = ragdoll.gameObject.GetComponent<PlayerController>();
						controller.picked = true;
						pickUp = true;
					}
				}
				
			}
			
			if( Input.GetMouseButtonUp( 0 ) && pickUp ) {
				endPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distanceCal));
				endTime = Time.time;
				pickUp = false;
				// Start minus end points against the drag, so the force uses -direction to push
				// along it. z is zeroed so the push stays in the x/y plane. Example: 2 units in
				// 0.5 s gives speed 4 and a force of 20.
				direction = (startPosition - endPosition);
				distance = Vector3.Magnitude(direction);
				time = (endTime - startTime);
				speed = distance/time;
				direction.z = 0;
				direction = Vector3.Normalize(direction);
				if( ragdoll !=  null ) {
					ragdoll.rigidbody.AddForce(-direction * speed * 5);	
				}
				controller.picked = false;
			}
			
			// Runs every frame after a pick-up while the button is held, pinning the object to the
			// pointer.
			if( pickUp && ragdoll != null ) { //only move when you grab it
				Vector3 dragPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distanceCal));
				fixedPosition.x = dragPoint.x;
				fixedPosition.y = dragPoint.y;
				ragdoll.transform.position = fixedPosition;
				
			}
		}

		//for mobile usage
		if( Application.platform == RuntimePlatform.IPhonePlayer ||
		    Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.WindowsPlayer ) {
			if( !EnemySpawner.PAUSE && Input.touches.Length > 0) {
				for( int i = 0; i < Input.touches.Length; i++ ) {
					Touch touch = Input.touches[i];
					
					switch( touch.phase ) {
					case TouchPhase.Began: 
						
						//send a ray to check for collision with ragdoll
						Ray ray = Camera.main.ScreenPointToRay(touch.position);
				
						RaycastHit hit;
						if( Physics.Raycast( ray, out hit, 100.0f ) ) {
							if( hit.collider.gameObject.tag == "ragdoll" ) {
								ragdoll = hit.collider.gameObject;
								
								fixedPosition.z = ragdoll.transform.position.z;
								
								position.z = ragdoll.transform.position.z - Camera.main.transform.position.z;
								position.y =  Camera.main.transform.position.y - ragdoll.transform.position.y;  //signs are opposite because of the orientation
								
								distanceCal = Mathf.Sqrt(position.y * position.y +position.z * position.z);
								
								startPosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, distanceCal));
								startTime = Time.time;
								pickUp = true;
								fingerId = touch.fingerId;
								
								controller = ragdoll.gameObject.GetComponent<PlayerController>();
								controller.picked = true;	
							}
						}
						
						break;
					case TouchPhase.Moved:
						
						// Moved and Stationary both reposition, so the object stays under a finger
						// that stops moving.
						if( pickUp && ragdoll != null && touch.fingerId == fingerId ) {
							Vector3 dragPoint = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, distanceCal));
							fixedPosition.x = dragPoint.x;
							fixedPosition.y = dragPoint.y;
							ragdoll.transform.position = fixedPosition;
						}
						
						break;
					case TouchPhase.Stationary:
						
						if( pickUp && ragdoll != null && touch.fingerId == fingerId ) {
							Vector3 restPoint = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, distanceCal));
							fixedPosition.x = restPoint.x;
							fixedPosition.y = restPoint.y;
							ragdoll.transform.position = fixedPosition;
						}
						break;
						
					case TouchPhase.Ended:
						if( pickUp && touch.fingerId == fingerId ) {
							endPosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, distanceCal));
							endTime = Time.time;
							direction = (startPosition - endPosition);
							distance = Vector3.Magnitude(direction);
							time = (endTime - startTime);
							speed = distance/time;
							direction.z = 0;
							direction = Vector3.Normalize(direction);
							ragdoll.rigidbody.AddForce(-direction * speed * 5);
							// Clearing ragdoll stops later Moved or Stationary events from moving
							// the released object.
							ragdoll = null;
							pickUp = false;
							controller.picked = false;
						}
						
						break;
					}
				}  
			}
		}
	}
}
