/*
 * Asset listing top and bottom door sprite pairs; doors pick a pair by their id modulo the array
 * length.
 */
using UnityEngine;


namespace MixyCreeps
{
	[CreateAssetMenu(fileName = "DoorSprites", menuName = "ScriptableObjects/DoorSprites")]
	public class DoorSprites : ScriptableObject
	{
		public Parts[] Sprites;

		[System.Serializable]
		public struct Parts
		{
			public Sprite Top;
			public Sprite Bottom;
		}
	}
}
