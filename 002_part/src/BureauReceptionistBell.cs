/*
 * Holds a private bell Actor reference and has no behaviour of its own.
 */
using UnityEngine;

public class BureauReceptionistBell : MonoBehaviour {
	
	Actor bellActor;
	
}
