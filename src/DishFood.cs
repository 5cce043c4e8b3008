/*
 * Holds, for each animal, the child indices of the food sequence that count as a right answer.
 * ChooseTheRightWord picks one entry and applies it to the food and to the correct word.
 */
using UnityEngine;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;


public class DishFood : MonoBehaviour
{
	/// <summary>
	/// Its current child is set to the chosen index, and the same index is applied to the correct
	/// word sequence.
	/// </summary>
	public ObjectSequence food;

	[HideInInspector]
	public int[] pisica = new int[] {0}; //pisica

	[HideInInspector]
	public int[] Porc = new int[] {1, 2, 3, 4, 5, 6, 7,}; //porc

	[HideInInspector]
	public int[] Vaca = new int[] {2, 8}; //Vaca

	[HideInInspector]
	public int[] Caine = new int[] {9}; //caine
	
	[HideInInspector]
	public int[] Cal = new int[] {2, 6, 7, 8}; //cal
	
	[HideInInspector]
	public int[] Iepure = new int[] {2, 4, 5, 8}; //iepure
	
	[HideInInspector]
	public int[] Ied = new int[] {2, 4, 5, 8}; //ied
	
	[HideInInspector]
	public int[] Oaie = new int[] {2, 4, 5, 8}; //oaie
}
