/*
 * Draws a fading trail of past copies of this object's mesh. A ring buffer of frameCount slots
 * stores world matrices, timestamps and, for skinned meshes, baked meshes. Every timeStep seconds
 * the cursor moves back one slot and records the current state. LateUpdate draws slots from newest
 * to oldest with a quadratically falling fade, limited to frameCount × frameMultiplier copies, a
 * multiplier that MeshTrailManager sets. Nothing is drawn while the renderer is disabled, the
 * object is off-screen, or the static suppress flag is set.
 */
using UnityEngine;

public class MeshTrail : MonoBehaviour
{
	/// <summary>
	/// Setting this stops every trail's LateUpdate at once.
	/// </summary>
	public static bool suppress;

    public int frameCount;
    public float timeStep = 1f / 60;
    public int submeshIndex;

    public float fadeMultiplier;

    [HideInInspector]
    public bool isVisible;
    [HideInInspector]
    public float frameMultiplier;
    [HideInInspector]
    public Material frameMaterial;
    [HideInInspector]
    public MeshTrailManager manager;

    public string fadePropertyName;

    public Material material;

    protected MeshFilter meshFilter;
    protected Mesh mesh;
    protected Matrix4x4[] frameArray;
    protected int frameCursor;
    protected float timeElapsed;

    protected SkinnedMeshRenderer skin;
    protected Mesh[] meshArray;

    protected Material baseMaterial; 
    protected float[] timeArray;

    public void Start()
    {
        baseMaterial = (material != null ? material : renderer.material);

        frameArray = new Matrix4x4[frameCount];
        timeArray = new float[frameCount];

        for (int i = 0; i < frameCount; i++)
        {
            // Every slot starts at the spawn pose, so early frames redraw the object in place
            // rather than at the origin.
            frameArray[i] = transform.localToWorldMatrix;
        }

        for (int i = 0; i < frameCount; i++)
        {
            timeArray[i] = 0;
        }

        meshFilter = GetComponent<MeshFilter>();

        if (meshFilter != null)
        {
            mesh = meshFilter.mesh;
        }

        // Trail copies draw with a copy of the base material, and per-copy values go through
        // property blocks.
        frameMaterial = new Material(baseMaterial);

        skin = GetComponent<SkinnedMeshRenderer>();

        if (skin != null)
        {
            meshArray = new Mesh[frameCount];

            for (var i = 0; i < frameCount; i++)
            {
                meshArray[i] = new Mesh();
            }
        }

        frameMultiplier = 1;
    }

    public void LateUpdate()
    {
        if (suppress || renderer.enabled == false || isVisible == false) return;

        int frameIndex = frameCursor;

        int currentLayer = gameObject.layer;

        MaterialPropertyBlock frameMaterialProperties = new MaterialPropertyBlock();

        float baseFade = baseMaterial.GetFloat(fadePropertyName);

        float currentFade = 0;

        // e.g. frameCount 10 with multiplier 0.35 gives 3 drawn copies; the cast truncates.
        int showFrameCount = (int)(frameCount * frameMultiplier);

        timeElapsed += Time.deltaTime;

        // At most one slot is recorded per frame. Leftover time carries over, so after a slow
        // frame the following frames catch up one step each.
        if (timeElapsed >= timeStep)
        {
            frameCursor--;

            if (frameCursor < 0)
            {
                frameCursor = frameCount - 1;
            }

            frameArray[frameCursor] = transform.localToWorldMatrix;

            if (skin != null)
            {
                skin.BakeMesh(meshArray[frameCursor]);
            }

            timeArray[frameCursor] = Time.time;

            timeElapsed -= timeStep;
        }

        for (int i = 0; i < frameCount; ++i)
        {
            // Fade drops with the square of age: slot 5 of 10 gets (1 − 0.5)² = 0.25 of the base
            // fade.
            currentFade = 1.0f - ((float)i / (float)frameCount);
            currentFade *= currentFade;

            if (i < showFrameCount)
            {
                frameMaterialProperties.Clear();
                frameMaterialProperties.AddFloat(fadePropertyName, baseFade * currentFade * fadeMultiplier);
                frameMaterialProperties.AddFloat("_MeshTrail", 1);
                frameMaterialProperties.AddFloat("_MeshTime", timeArray[frameIndex]);

                Graphics.DrawMesh((skin != null ? meshArray[frameIndex] : mesh), frameArray[frameIndex], frameMaterial, currentLayer, null, submeshIndex, frameMaterialProperties);
            }
            
            // Walks forward from the newest slot, wrapping at the end of the ring.
            frameIndex = (frameIndex + 1) % frameCount;
        }

        renderer.material.SetFloat("_MeshTime", Time.time);

        if (manager != null)
        {
            // With a manager, the main material's _TrailBoost rises as fewer trail copies show.
            renderer.material.SetFloat("_TrailBoost", (1 - frameMultiplier) * fadeMultiplier);
        }
    }

    public void OnBecameVisible()
    {
        isVisible = true;

        if (skin != null)
        {
            if (meshArray != null)
            {
                for (var i = 0; i < meshArray.Length; i++)
                {
                    if (meshArray[i] != null) Destroy(meshArray[i]);
                }
            }

            // Baked meshes are discarded and recreated each time the object becomes visible.
            meshArray = new Mesh[frameCount];

            for (var i = 0; i < frameCount; i++)
            {
                meshArray[i] = new Mesh();
            }
        }
    }

    public void OnBecameInvisible()
    {
        isVisible = false;
    }
}
