/*
 * Handles wreck effects once a car's hitpoints reach zero. A smoke explosion is spawned once; it
 * disables driving, tints the body and, for non-player cars, frees the rigidbody, flings it and
 * moves it to the Wreckage layer. Oil spills then drop once a second up to maxCount, slide
 * backward with the tile speed, grow to a random size and are removed at 10 units from the car.
 * The component removes itself when gameplay time ends.
 */
using UnityEngine;
using System.Collections.Generic;


public class CarDestructions : MonoBehaviour {
	[SerializeField] Transform OilSpillObj;


	[SerializeField] Color DamageColor;
	[SerializeField] Transform CarExplosion;
	[SerializeField] Material CarMaterial;

	[SerializeField] int maxCount = 4;
	List<spill> AllOilSpils = new List<spill>();

	TraficCarControl CarControler;
	Transform carBody;

	bool exploded = false;
	int count = 0;
	float time = 0f;
	
	/// <summary>
	/// pos is kept separately and written to obj each frame; sceal is the target scale.
	/// </summary>
	public class spill{
		public Transform obj;
		public Vector3 pos;
		public float sceal;

		public spill(Transform obj, Vector3 pos, float sceal)
		{
			this.obj = obj;
			this.pos = pos;
			this.sceal = sceal;
		}
	}

	void Start ()
	{
		// Looks only at direct children of the first child; if none is named "SimpleCare", the
		// inspector material is kept.
		foreach (Transform child in transform.GetChild(0).transform) {
			if (child.name == "SimpleCare") {
				CarMaterial = child.GetComponent<MeshRenderer>().material;
			}
		}
		CarControler = GetComponent<TraficCarControl>(); 
		Reset(); 
	}
	void Reset()
	{
		count = maxCount;
	}
	
	// Update is called once per frame
	void Update () {

		if (!UserManager.Instanc.GamePlayTime ())
			Destroy (this);
		
		if (CarControler.CarControlSet ()) {
			// time starts at 0, so the first spill drops on the first dead frame; count caps the
			// total at maxCount.
			if (CarControler.GetHitpoints () <= 0 && count > 0) {

				if (time > 0) {
					time -= Time.deltaTime;
				} else {
					SpillCarOil ();
					time = 1;
					count--;
				} 

				if (!exploded)
					CreatSmokeExpl ();
			} 


			if (AllOilSpils.Count > 0) {
				for (int i = 0; i < AllOilSpils.Count; i++) {
					// Distance is taken before the spill moves, so removal uses last frame's
					// position.
					float dist = Vector3.Distance (AllOilSpils[i].pos, transform.position);        

					AllOilSpils [i].pos.z -= TileManager.Instanc.GetTileSpeed () * Time.deltaTime * 2f;
					AllOilSpils [i].obj.position = AllOilSpils [i].pos;

					if (AllOilSpils [i].obj.localScale.x < AllOilSpils [i].sceal) {
						// Growth rate is (2 - sceal) × 0.5 per second, e.g. 0.625 per second
						// toward a target of 0.75, starting from 0.1.
						AllOilSpils [i].obj.localScale += Vector3.one * Time.deltaTime * (2f - AllOilSpils [i].sceal) * 0.5f;
					}


					if (dist > 10) {
						Destroy (AllOilSpils [i].obj.gameObject);
						// i-- keeps the loop from skipping the entry that shifts into the removed
						// slot.
						AllOilSpils.RemoveAt (i); 
						i--;
					}
				}
			}
		} 
		// A wreck is pushed backward at 0.2 × tile speed so it scrolls away with the road.
		if (exploded && UserManager.GameEnabled) {
			Rigidbody body = GetComponent<Rigidbody> ();
			body.velocity = Vector3.back * 0.2f * TileManager.Instanc.GetTileSpeed();
		}
	}

	void SpillCarOil()
	{
		Transform newOilSpil = Instantiate (OilSpillObj);

		newOilSpil.position = transform.position + Vector3.up * 0.2f;
		newOilSpil.localScale = Vector3.one * 0.1f;
		// Integer Range excludes its top value, so the offset is -1, 0 or 1 on each of x and z.
		newOilSpil.position += (Vector3.forward * Random.Range(-1,2)) + (Vector3.right * Random.Range(-1,2) );

		// Target scale is 0.5, 0.75 or 1.0, from an integer of 2 to 4 times 0.25.
		AllOilSpils.Add (new spill(newOilSpil, newOilSpil.position, Random.Range(2,5) * 0.25f));
	}

	void CreatSmokeExpl()
	{
		// Turned 90° about x and parented to the car so it moves with the wreck.
		GameObject SmokObj = Instantiate (CarExplosion.gameObject, transform.position, Quaternion.Euler(Vector3.right * 90));

		SmokObj.AddComponent<SelfDestroy> ();
		SmokObj.transform.SetParent (transform);


		SetExplosionEfx ();

		exploded = true;
	}
	void SetExplosionEfx()
	{
		GetComponent <TraficCarControl> ().enabled = false; 
		if(GetComponent <AiCarControl> ())
			GetComponent <AiCarControl> ().enabled = false;

		// Swaps the first child's capsule collider for its box collider.
		transform.GetChild (0).GetComponent<BoxCollider> ().enabled = true; 
		transform.GetChild (0).GetComponent<CapsuleCollider> ().enabled = false; 
		Rigidbody body = GetComponent<Rigidbody> (); 

		CarMaterial.SetColor("_Color", DamageColor);



		if(!GetComponent<PlayerCarControl> ())
		{

			body.constraints = RigidbodyConstraints.None;
			body.AddForce (Vector3.up * 252 + Vector3.forward * 252); 
			body.AddTorque (new Vector3 (Random.Range (-1f, 1f), Random.Range (-1f, 1f), Random.Range (-1f, 1f)) * 100f);
			body.useGravity = true;
			body.drag = 0.05f;

			setNewMask ();
		}
	}
	/// <summary>
	/// Reaches two levels of children only; deeper objects keep their layer.
	/// </summary>
	void setNewMask()
	{
		gameObject.layer = LayerMask.NameToLayer("Wreckage");

		foreach (Transform child in transform) {
			child.gameObject.layer = LayerMask.NameToLayer("Wreckage");

			if(child.childCount > 0)
			{
				foreach (Transform childC in child) {
					childC.gameObject.layer = LayerMask.NameToLayer("Wreckage"); 
				}
			}
		}
	}
}
