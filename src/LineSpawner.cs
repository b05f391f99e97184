/*
 * When a collider tagged Creator enters, destroys it and has levelGenerator build the row its
 * Obstacle records.
 */
using UnityEngine;

public class LineSpawner : MonoBehaviour {
	public LevelGenerator levelGenerator;
	private void OnTriggerEnter2D (Collider2D other)
	{
		if (other.gameObject == null) return;
		if (!other.gameObject.CompareTag("Creator")) {
			return;
		}
		
		DestroyObject(other.gameObject);
		levelGenerator.CreateObstaclesOnALine(other.GetComponent<Obstacle>().j);
	}
}
