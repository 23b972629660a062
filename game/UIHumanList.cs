/*
 * Empty MonoBehaviour: it declares no fields or methods.
 */
using UnityEngine;

using static SIDEFINE;

public class UIHumanList : MonoBehaviour
{
	
}
