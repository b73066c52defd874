/*
 * Plain per-cake state holder: direction, tool visibility, draw order, flight flag, an optional
 * Star or Clock item and its particle system.
 */
using UnityEngine;

public class CakeData
{
	public enum ExtraItemEnum{
		None = 0,
		Star = 1,
		Clock = 2
	};
	public int index;
	public bool rightDirection;
	public bool isToolVisible;
	public int cakeIndex;
	public int toolIndex;

	public int orderInLayer;
	public bool isFlying;
	public ExtraItemEnum extraItem;
	public ParticleSystem starsParticleSystem;


	public CakeData(){
		
	}
}
