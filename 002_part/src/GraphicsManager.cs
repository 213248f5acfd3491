/*
 * Toggles the static MeshTrail.suppress flag. The T key flips it while DebugManager reports debug
 * mode, and the two public methods set it directly.
 */
using UnityEngine;

public class GraphicsManager : MonoBehaviour 
{	
	public static GraphicsManager main;
	
	public GraphicsManager()
	{

	}
	
    public void Awake()
	{
        if (!main)
		{
            main = this;
        }
	}

    public void Update()
	{
		if (DebugManager.main.Debug)
		{
			if (Input.GetKeyDown(KeyCode.T))
			{
				MeshTrail.suppress = !MeshTrail.suppress;
			}
		}
	}

	public void EnableMeshTrails() {
		MeshTrail.suppress = false;
	}

	public void DisableMeshTrails() {
		MeshTrail.suppress = true;
	}
}
