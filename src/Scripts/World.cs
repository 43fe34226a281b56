using UnityEngine;

public class World : MonoBehaviour {

	private GameObject otherWorld1, otherWorld2, otherWorld3;
	private GameObject player;

	private float dernierMurX;
	private float dernierMurY;
	private float dernierMurZ;
	private float departJoueurX;

	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player");
		departJoueurX = player.transform.position.x;
		CreateNewWorlds();
	}
	
	// Update is called once per frame
	void Update () {	
		// calcul du ratio de distance parcouru du dernier monde
		float ratioDistanceParcourue = Mathf.Abs(player.transform.position.x-departJoueurX)/(4 * 30 * 1.5f);
		if(ratioDistanceParcourue >= 1)
			ratioDistanceParcourue = 1;
		
		// Déplacer le dernier monde vers le joueur
		if(otherWorld3 != null)
		{
			// The last world starts 50 units past its spawn z and reaches the spawn z when the
			// ratio hits 1.
			otherWorld3.transform.position = new Vector3(dernierMurX,dernierMurY, dernierMurZ - (ratioDistanceParcourue * 50));
		}
	}

	/// <summary>
	/// Spawns three copies 200, 400 and 600 units toward negative x. Only the farthest one is moved
	/// in Update.
	/// </summary>
	public void CreateNewWorlds ()
	{
		Vector3 vectorForOffset = gameObject.transform.position;
		vectorForOffset.x = vectorForOffset.x - 200;
		otherWorld1 = (GameObject)Instantiate(this.gameObject, vectorForOffset, Quaternion.identity);
		// Removing stuff we don't want on derived world
		Destroy(otherWorld1.GetComponent<World>());
		Destroy(otherWorld1.GetComponentInChildren<EndGame>());

		vectorForOffset.x = vectorForOffset.x - 200;
		otherWorld2 = (GameObject)Instantiate(this.gameObject, vectorForOffset, Quaternion.identity);

		// Removing stuff we don't want on derived world
		Destroy(otherWorld2.GetComponent<World>()); 
		Destroy(otherWorld2.GetComponentInChildren<EndGame>());


		vectorForOffset.x = vectorForOffset.x - 200;
		otherWorld3 = (GameObject)Instantiate(this.gameObject, vectorForOffset, Quaternion.identity);

		// Removing stuff we don't want on derived world
		Destroy(otherWorld3.GetComponent<World>());
		Destroy(otherWorld3.GetComponentInChildren<EndGame>());
		
		dernierMurX = otherWorld3.transform.position.x;
		dernierMurY = otherWorld3.transform.position.y;
		dernierMurZ = otherWorld3.transform.position.z + 50;
	}
}
