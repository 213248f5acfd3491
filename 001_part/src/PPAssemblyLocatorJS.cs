/*
 * Declares a serializable Unity component whose constructor and Main method do nothing.
 */
using UnityEngine;
using System;

[System.SerializableAttribute()]
public class PPAssemblyLocatorJS : MonoBehaviour {
    public PPAssemblyLocatorJS() {
    }
    public virtual void Main() {
    }
}
