/*
 * Keeps the first instance to wake as a static holder for the scene's primary light.
 */
using UnityEngine;

public class LineLightGlobal : MonoBehaviour
{
	public static LineLightGlobal main;

    public Light primaryLight;

    public void Awake()
    {
        if (!main)
        {
            main = this;
        }   
    }
}
