/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class GameScript : MonoBehaviour 
{
	void Start() 
	{

	}


	
	
	void Update() 
	{

	}

}
