/*
 * Holds one level's difficulty, timing and completion values, set as inspector fields.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {

	public int Difficulty;
	public int Level;
	public float BestTime;
	public string NextLevel;
	public float ActualTime = 0.0f;
	public bool Completed = false;
}
