/*
 * Drives a saw bar that swings around one end and pays out for objects it cuts. Each frame, Update
 * matches Length to the economy's length for the current level and rotates the bar around the
 * pivot end given by GetCurrentPosition. On a click off the UI, it flips the pivot if a downward
 * ray from the swinging end hits a collider, and otherwise hands the click to CameraController.
 * The trigger callbacks share the DestructibleObjects list: an object that enters within reach is
 * armed, and a payout in OnTriggerStay or OnTriggerExit removes it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class SawController : MonoBehaviour {
	private float Direction = 1f;
	private bool RotateY = true;
	public MoneyUp MoneyUp;
	private float length = 1f;
	/// <summary>
	/// Static, so every saw instance shares both pivots. The Length setter moves PivotLeft.x to the
	/// bar's far end.
	/// </summary>
	private static Vector3 PivotRight = new Vector3(0, 0, 0);
	private static Vector3 PivotLeft = new Vector3(1, 0, 0);
	private bool RotateX;
	private bool RotateZ;
	private Vector3 PivotPoint;
	private BoxCollider[] Sensor;
	private List<DestructibleObject> DestructibleObjects;
	public float Coef = 1f;
	public Transform SawLeft;
	public Transform Rope;
	public Transform SawRight;
	/// <summary>
	/// Loaded from Resources by the first Start and reused for every metal-hit spark.
	/// </summary>
	private static ParticleSystem MetalHit;
	private SawPivotState pivotState;
	/// <summary>
	/// Counts pivot flips. Its value modulo 2 becomes the next PivotState, so clicks alternate
	/// between enum values 0 and 1.
	/// </summary>
	private decimal PivotIndex = 1;

	// Use this for initialization
	void Start() {
		// Restores the position saved by the PivotState setter under location-prefixed keys,
		// defaulting to the current position when nothing is saved.
		Vector3 pos = new Vector3(Saves.GetFloatData(GameInstance.current.CurrentLocation + "SawX", transform.position.x),
			Saves.GetFloatData(GameInstance.current.CurrentLocation + "SawY", transform.position.y),
			Saves.GetFloatData(GameInstance.current.CurrentLocation + "SawZ", transform.position.z));
		transform.position = pos;
		DestructibleObjects = new List<DestructibleObject>();
		HelpManager.current.HelpItems[0].Force();
		// Must run before Length is set, because the setter resizes Sensor[1], the second
		// BoxCollider.
		Sensor = this.GetComponents<BoxCollider>();
		// Update overwrites this on the first frame if the economy's length differs.
		Length = 3f;
		if(!MetalHit) {
			MetalHit = Resources.Load<ParticleSystem>("Particles/MetalHit");
		}
		// Setting Right also flips Direction from 1 to -1 and writes the restored position
		// straight back to the save.
		PivotState = SawPivotState.Right;
	}
	void OnTriggerEnter(Collider other) {
		DestructibleObject ds = other.GetComponent<DestructibleObject>();
		if(ds) {
			Vector3 size = ds.GetComponent<BoxCollider>().bounds.size;
			Vector3 center = ds.transform.position;
			center.y = size.y = 0;
			// Radius is half the horizontal diagonal of the object's bounds; for a 4 by 2
			// footprint it is the square root of 5, about 2.24.
			float Radius = Vector3.Distance(center, center + (size / 2));
			float reach = Vector3.Distance(this.GetCurrentPosition(), center) + Radius;
			// The object is armed only if its far edge lies within 1.4 times the bar length of the
			// pivot end; with Length 3 that limit is 4.2.
			if(this.Length * 1.4 >= reach) {
				DestructibleObjects.Add(ds);
			}
		}
	}
	void OnCollisionStay(Collision collision) {
		Debug.Log("COLL");
	}
	void OnTriggerStay(Collider other) {
		DestructibleObject ds = other.GetComponent<DestructibleObject>();
		if(ds && ds.GetComponent<Renderer>()) {
			Vector3 size = ds.GetComponent<BoxCollider>().bounds.size;
			Vector3 center = ds.transform.position;
			center.y = size.y = 0;
			float Radius = Vector3.Distance(center, center + (size / 2));
			float reach = Vector3.Distance(this.GetCurrentPosition(), center) + Radius;
			if(this.Length * 1.4 >= reach) {
				// Damage builds at the current level's speed per second, and it fires once it
				// reaches the speed at level 100.
				ds.DamageAngle += GameEconomy.current.GetSpeed(GameInstance.current.SpeedLevel) * Time.deltaTime;
				if(ds.DamageAngle >= GameEconomy.current.GetSpeed(100)) {
					// An object that is not yet armed gets armed here instead of paid. Its
					// DamageAngle stays at or above the threshold, so the next frame in contact
					// pays it.
					if(DestructibleObjects.Contains(ds)) {
						ds.DamageAngle = 0;
						long Money = ds.Damage(this.Length, this.GetCurrentPosition()) * (long)GameInstance.current.PriceScale;
						Vector3 pos = ds.transform.position;

						// The money popup is raised by the height of the saw's first BoxCollider.
						pos.y += this.GetComponent<BoxCollider>().bounds.size.y;
						Instantiate(this.MoneyUp, pos, this.MoneyUp.transform.rotation, this.transform.parent).Value = Money;
						GameInstance.current.MoneyUp(Money);
						DestructibleObjects.Remove(ds);
					} else
						DestructibleObjects.Add(ds);
				}
			} else
			{
				// Out of reach, a spark appears at each saw end that sits inside the object's
				// bounds, and each spark is removed after one second.
				if(other.bounds.Contains(SawLeft.transform.position)) {
					Destroy(Instantiate(MetalHit, SawLeft.transform.position, Quaternion.identity, SawLeft.transform).gameObject, 1f);
				}
				if(other.bounds.Contains(SawRight.transform.position)) {
					Destroy(Instantiate(MetalHit, SawRight.transform.position, Quaternion.identity, SawRight.transform).gameObject, 1f);
				}
			}
		}
	}
	void OnTriggerExit(Collider other) {
        Debug.Log(other.name);
        DestructibleObject ds = other.GetComponent<DestructibleObject>();
		if(ds) {
            if (DestructibleObjects.Contains(ds))
            {
                // On exit, an armed object is paid with the PriceScale multiplier, which is
                // truncated to a whole number, as the in-contact payout in OnTriggerStay is.
                long Money = ds.Damage(Length, GetCurrentPosition()) * (long)GameInstance.current.PriceScale;
                Vector3 pos = ds.transform.position;

                pos.y += this.GetComponent<BoxCollider>().bounds.size.y;
                // Shifted forward by 3 units, unlike the in-contact popup.
                pos += Vector3.forward* 3;
                Instantiate(this.MoneyUp, pos, this.MoneyUp.transform.rotation, this.transform.parent).Value = Money;
                GameInstance.current.MoneyUp(Money);
                DestructibleObjects.Remove(ds);

            }
		}
	}
	public float Length {
		get {
			return length;
		}
		set {
			length = value;
			PivotLeft.x = length * 1f;
			// Sensor[1] spans the bar: it is centred at half the length, one unit longer than the
			// bar, and twice the length in height.
			Sensor[1].center = new Vector3(length / 2, 0, 0);
			Sensor[1].size = new Vector3(length + 1, length * 2, GetComponent<Renderer>() ? GetComponent<Renderer>().bounds.size.z : 1f);
			this.SawRight.transform.localPosition = new Vector3(this.Length, this.SawLeft.transform.localPosition.y, this.SawLeft.transform.localPosition.z);
			// The end pieces scale at 4 times the length, floored at 40 per axis, so they grow
			// only past length 10. Length 3 gives 12, raised to 40, and Length 15 gives 60.
			Vector3 scale = new Vector3(40f, 40f, 40f) * this.Length / 10;
			scale.x = scale.x < 40 ? 40 : scale.x;
			scale.z = scale.z < 40 ? 40 : scale.z;
			scale.y = scale.y < 40 ? 40 : scale.y;
			this.SawRight.localScale = this.SawLeft.localScale = scale;
			this.Rope.transform.localScale = new Vector3(scale.x, 50f * this.Length, scale.z);
		}
	}
	public SawPivotState PivotState {
		get {
			return pivotState;
		}

		set {
			pivotState = value;
			if(pivotState == SawPivotState.Left) {
				PivotPoint = PivotLeft;
			}
			else if(pivotState == SawPivotState.Right) {
				PivotPoint = PivotRight;
			}
			// Every assignment reverses the swing, including the first one in Start.
			Direction = -Direction;
			// The position is written on each pivot change, so a reload resumes where the last
			// flip happened.
			Saves.SetData(GameInstance.current.CurrentLocation + "SawX", this.transform.position.x);
			Saves.SetData(GameInstance.current.CurrentLocation + "SawY", this.transform.position.y);
			Saves.SetData(GameInstance.current.CurrentLocation + "SawZ", this.transform.position.z);
		}
	}
	/// <summary>
	/// Returns the pivot end: the right saw when pivoting Left and the left saw when pivoting
	/// Right. GetSawPosition returns the opposite end, which swings.
	/// </summary>
	public Vector3 GetCurrentPosition() {
		if(PivotState == SawPivotState.Left) {
			return this.SawRight.transform.position;
		}
		else if(PivotState == SawPivotState.Right) {
			return this.SawLeft.transform.position;
		}
		else {
			return Camera.current.transform.position;
		}
	}
	public Vector3 GetSawPosition() {
		if(PivotState == SawPivotState.Right) {
			return this.SawRight.transform.position;
		}
		else if(PivotState == SawPivotState.Left) {
			return this.SawLeft.transform.position;
		}
		else {
			return this.transform.position;
		}
	}

	public bool DebugInfo = true;
	// Update is called once per frame
	void Update() {
		// Assigned only on change, because the setter rebuilds the collider and the transforms.
		if(this.Length != GameEconomy.current.GetLength(GameInstance.current.LengthLevel) * GameInstance.current.LenghtScale) {
			this.Length = GameEconomy.current.GetLength(GameInstance.current.LengthLevel) * GameInstance.current.LenghtScale;
		}
		// Turns around the pivot end by the level's speed in degrees per second, and the sign of
		// Direction picks the way round.
		this.transform.RotateAround(GetCurrentPosition(), Vector3.up * Direction,
		GameEconomy.current.GetSpeed(GameInstance.current.SpeedLevel) * Time.deltaTime);
		Vector3 SawPosition = GetSawPosition();
		RaycastHit hit;
		Vector3 Raycast = GetSawPosition();
		Raycast.y = -100;
		// The ray points straight down from the swinging end, as long as that end is above y =
		// -100.
		Vector3 RaycastDir = Raycast - SawPosition;
		if(Physics.Raycast(SawPosition, RaycastDir, out hit)) {
			// A click while the swinging end is over a collider swaps the pivot, so that end
			// becomes the new pivot.
			if(hit.collider !=null && !IsPointerOverUIObject() && Input.GetMouseButtonDown(0)) {
				PivotIndex++;
				PivotState = (SawPivotState)(PivotIndex % 2);
				Taptic.Vibrate();
				HelpManager.current.HelpItems[0].End();
			}
			else if(!IsPointerOverUIObject() && Input.GetMouseButtonDown(0)) {
				this.GetComponent<CameraController>().CameraHandle();
			}
		}
		else {
			// With nothing below the swinging end, clicks off the UI go to the camera.
			if(!IsPointerOverUIObject() && Input.GetMouseButtonDown(0)) {
				this.GetComponent<CameraController>().CameraHandle();
			}
		}

	}
	bool IsPointerOverUIObject() {

		// Builds a pointer event at the mouse position and reports true when the EventSystem
		// raycast hits any UI element.
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}

}
